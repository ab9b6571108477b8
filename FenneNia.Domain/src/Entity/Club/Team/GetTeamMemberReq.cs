/*
 * Asks for the members of team TeamId in game GameId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetTeamMemberReq : IMessage
    {
        public long GameId { get; set; }
        /// <summary>
        /// 如果为0查找个人的 
        /// </summary>
        public long TeamId { get; set; }
    }
}
