/*
 * Answers the buddy application ApplyId with an integer Status code.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class HandleAddBuddyReq : IMessage
    {
        public long ApplyId { get; set; }
        public int Status { get; set; }
    }
}
