namespace FenneNia.Domain.Entity.Club
{
    public class ClubLevelPrivilege
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 权限名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 权限key
        /// </summary>
        public string PrivilegeKey { get; set; }
        /// <summary>
        /// 权限值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 标识键值
        /// </summary>
        public string Photo { get; set; }
    }
}
