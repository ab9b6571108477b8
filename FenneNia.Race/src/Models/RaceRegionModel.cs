namespace FenneNia.Race.Models
{
    /// <summary>
    /// 比赛地区
    /// </summary>
    public class RaceRegionModel
    {
        /// <summary>
        /// 地区Id
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 地区名称
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// 游戏Id
        /// </summary>
        public int GameTypeId { get; set; }
    }
}
