/*
 * Club team list reply. Each GetClubTeamResult gives a team's id, name, member count and limit,
 * captain, game name and members.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetClubTeamResp : IMessage
    {
        public List<GetClubTeamResult> TeamResults { get; set; }
    }

    public class GetClubTeamResult
    {
        /// <summary>
        /// TeamId is an int here, while the team request messages use long.
        /// </summary>
        public int TeamId { get; set; }
        public string TeamName { get; set; }
        public long TeamNumber { get; set; }
        public long TeamMaxNumber { get; set; }
        public string CaptainId { get; set; }
        public string CaptainName { get; set; }
        public string GameName { get; set; }
        public List<GetTeamMemberResult> MemberResults { get; set; }
    }
}
