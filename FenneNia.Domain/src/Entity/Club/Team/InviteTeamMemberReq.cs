/*
 * Invites the player named by TargetName to a team for game GameId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class InviteTeamMemberReq  : IMessage
    {
        public long GameId { get; set; }
        public string TargetName { get; set; }
    }
}
