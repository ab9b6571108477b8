/*
 * Applies to join team TeamId within the game GameId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class ApplyTeamReq : IMessage
    {
        public long TeamId { get; set; }
        public long GameId { get; set; }
    }
}
