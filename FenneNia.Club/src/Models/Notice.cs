namespace FenneNia.Club.Models
{
    /// <summary>
    /// 俱乐部公告或日志
    /// </summary>
    public class Notice
    {
        /// <summary>
        /// yyyy年MM月dd日HH:mm:ss
        /// </summary>
        public string NoticeDateTime { get; set; }
        public string NoticeDetail { get; set; }
    }
}
