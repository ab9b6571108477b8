namespace FenneNia.Race.Models
{
    /// <summary>
    /// 阶段信息实体类
    /// </summary>
    public class MatchAgenda
    {
        /// <summary>
        /// 阶段
        /// </summary>
        public string MatchStage { get; set; }

        /// <summary>
        /// Bo局数
        /// </summary>
        public int BoCount { get; set; }

        /// <summary>
        /// 阶段开始的时间
        /// </summary>
        public long BeginTime { get; set; }

        /// <summary>
        /// 类型 /// 1、按照周天固定 2、按照比赛间隔
        /// </summary>
        public int IntervalType { get; set; }

        /// <summary>
        /// 间隔时间/// Type 为1时表示  该阶段Id ，Type 为2时表示间隔时间（天数）
        /// </summary>
        public int IntervalTime { get; set; }
    }
}
