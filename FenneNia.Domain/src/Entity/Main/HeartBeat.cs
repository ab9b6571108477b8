/*
 * Message with no fields; only its type is carried.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Main
{
    public class HeartBeat : IMessage
    {
    }
}
