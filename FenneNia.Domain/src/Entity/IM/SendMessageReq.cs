/*
 * Request to send the chat Text to the user ToUid.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class SendMessageReq : IMessage
    {
        public long ToUid { get; set; }
        public string Text { get; set; }
    }
}
