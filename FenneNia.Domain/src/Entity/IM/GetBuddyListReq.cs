/*
 * An IMessage with no fields; its meaning comes only from its type.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class GetBuddyListReq : IMessage
    {
    }
}
