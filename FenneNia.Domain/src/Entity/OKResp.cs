/*
 * Reply with no fields; only its type tells the receiver anything.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity
{
    public class OKResp: IMessage
    {
    }
}
