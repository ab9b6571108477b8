/*
 * 一条聊天消息：发送者、时间和内容。
 */
namespace FenneNia.IM.Models
{
    public class MessageModel
    {
        public long Uid { get; set; }

        public long FromId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A display string rather than a timestamp; MainViewModel formats it from local time
        /// before storing it.
        /// </summary>
        public string MsgTime { get; set; }

        public string Content { get; set; }
    }
}
