namespace FenneNia.Domain.Models
{
    public class StatusCodeName
    {
        /// <summary>
        /// 在线
        /// </summary>
        public const string Online = "在线";

        /// <summary>
        /// 游戏中
        /// </summary>
        public const string Playing = "游戏中";

        /// <summary>
        /// 忙碌中
        /// </summary>
        public const string Busying = "忙碌中";

        /// <summary>
        /// 离开
        /// </summary>
        public const string Away = "离开";

        /// <summary>
        /// 匹配中
        /// </summary>
        public const string Matching = "匹配中";

        /// <summary>
        /// 离线
        /// </summary>
        public const string Offline = "离线";
    }
}
