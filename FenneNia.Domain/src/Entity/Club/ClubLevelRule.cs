/*
 * Pairs a club level with its Exg value as one rule row.
 */
namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 俱乐部等级规则
    /// </summary>
    public class ClubLevelRule
    {
        public int Level { get; set; }
        public int Exg { get; set; }
    }
}
