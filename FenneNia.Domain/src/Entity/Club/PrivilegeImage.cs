/*
 * One club level rule icon row: display name, photo and description text.
 */
namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 俱乐部等级规则图标
    /// </summary>
    public class PrivilegeImage
    {
        public string Name { get; set; }
        public string Photo { get; set; }
        public string Desc { get; set; }
    }
}
