/*
 * Requests the detail record of the contact whose id is UserId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class GetBuddyDetailInfoReq : IMessage
    {
        public long UserId { get; set; }
    }
}
