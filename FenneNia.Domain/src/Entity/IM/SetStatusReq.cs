/*
 * Request carrying a single integer Status code and nothing else.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class SetStatusReq : IMessage
    {
        public int Status { get; set; }
    }
}
