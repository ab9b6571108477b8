using FenneNia.NetCore.Packet;

namespace FenneNia.Domain
{
    /// <summary>
    /// 公告消息
    /// </summary>
    public class AnnouncementMessage : IMessage
    {
        /// <summary>
        /// 发送者昵称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 发送的信息
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 1.系统公告 2.活动通知
        /// </summary>
        public int Type { get; set; }
    }
}
