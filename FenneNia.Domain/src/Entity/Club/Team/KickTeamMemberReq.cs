/*
 * Removes the player named by TargetName from team TeamId, identified by name rather than by id.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class KickTeamMemberReq : IMessage
    {
        public long TeamId { get; set; }
        public string TargetName { get; set; }
    }
}
