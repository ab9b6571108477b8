/*
 * Team member reply: a TeamId plus one GetTeamMemberResult per member.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetTeamMemberListResp : IMessage
    {
        public List<GetTeamMemberResult> MemberResults { get; set; }
        public long TeamId { get; set; }
    }
}
