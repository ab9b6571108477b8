namespace FenneNia.Club.Models
{
    /// <summary>
    /// 一条加入俱乐部的申请
    /// </summary>
    public class ApplayPlayer
    {
        public string PlayerName { get; set; }
        public long ApplyId { get; set; }

        /// <summary>
        /// B:被邀请者 F:申请者
        /// </summary>
        public string Status { get; set; }
    }
}
