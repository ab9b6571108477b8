/*
 * Sets member TargetId to job TargetJobId and also sends the job's display name.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class SetClubMemberJobReq : IMessage
    {
        public long TargetId { get; set; }
        public long TargetJobId { get; set; }
        public string JobName { get; set; }
    }
}
