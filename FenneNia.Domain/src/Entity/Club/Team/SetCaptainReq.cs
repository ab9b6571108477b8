/*
 * Makes user TargetUid the captain of team TeamId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class SetCaptainReq : IMessage
    {
        public long TargetUid { get; set; }
        public long TeamId { get; set; }
    }
}
