/*
 * Notice about a buddy application: its ApplyId, the sender From with UserName, the receiver To,
 * Content text, integer Type and Status codes, and Time held as a long.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class NotifyHandleBuddyResp : IMessage
    {
        public long ApplyId { get; set; }
        public long From { get; set; }
        public string UserName { get; set; }
        public long To { get; set; }
        public string Content { get; set; }
        public int Type { get; set; }
        public int Status { get; set; }
        public long Time { get; set; }
    }
}
