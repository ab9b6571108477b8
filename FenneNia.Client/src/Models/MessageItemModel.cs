/*
 * A plain model for a message shown in a list, tagged with a system message type.
 */
using FenneNia.Domain;

namespace FenneNia.Client.Models
{
    public class MessageItemModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Kept as a string, so its format is whatever the producer supplies.
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        ///     系统消息类型
        /// </summary>
        public SysMessageType SystemMessageType { get; set; }
    }
}
