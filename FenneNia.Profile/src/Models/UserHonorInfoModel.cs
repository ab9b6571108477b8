namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 用户荣誉信息
    /// </summary>
    public class UserHonorInfoModel
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 胜利场次
        /// </summary>
        public int WinCount { get; set; }

        /// <summary>
        /// 失败场次
        /// </summary>
        public int LoseCount { get; set; }

        /// <summary>
        /// 平局场次
        /// </summary>
        public int DrawCount { get; set; }

        /// <summary>
        /// 累计积分
        /// </summary>
        public long Points { get; set; }

        /// <summary>
        /// 荣誉图片
        /// </summary>
        public string HonorImage { get; set; }
    }
}
