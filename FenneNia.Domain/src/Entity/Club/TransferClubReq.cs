/*
 * Transfers club management, passing SetJobId, the target member id and the job id the target
 * receives.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class TransferClubReq : IMessage
    {
        public long SetJobId { get; set; }
        public long TargetId { get; set; }
        public long TargetJobId { get; set; }
    }
}
