/*
 * Pairs a Uid with an integer Status code for that user.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class StatusChanged : IMessage
    {
        public long Uid { get; set; }

        public int Status { get; set; }
    }
}
