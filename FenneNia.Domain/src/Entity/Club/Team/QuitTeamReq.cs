/*
 * Request to leave the team named by TeamId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class QuitTeamReq : IMessage
    {
        public long TeamId { get; set; }
    }
}
