/*
 * Reply giving the current team count and the team limit, both as ints.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetCountClubTeamResp : IMessage
    {
        /// <summary>
        /// 战队个数
        /// </summary>
        public int TeamNumber { get; set; }
        /// <summary>
        /// 战队最大个数
        /// </summary>
        public int MaxTeamNumber { get; set; }
    }
}
