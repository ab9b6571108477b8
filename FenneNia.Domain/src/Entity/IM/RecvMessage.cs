/*
 * An incoming chat message: MsgId, sender id and name, receiver id, Text, an integer MsgType, and
 * CreateTime held as a long rather than a DateTime.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class RecvMessage : IMessage
    {
        public long MsgId { get; set; }

        public long From { get; set; }

        public string FromName { get; set; }

        public long To { get; set; }

        public string Text { get; set; }

        public int MsgType { get; set; }

        public long CreateTime { get; set; }
    }
}
