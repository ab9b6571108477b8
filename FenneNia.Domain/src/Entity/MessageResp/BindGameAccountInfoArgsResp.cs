/*
 * Reply to a binding request: integer Code, Msg text and the new BindId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp
{
    public class BindGameAccountInfoArgsResp : IMessage
    {
        public int Code { get; set; }

        public string Msg { get; set; }

        public long BindId { get; set; }
    }
}
