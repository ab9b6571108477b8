/*
 * Creates a club team with the given name for game GameId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class CreateTeamReq : IMessage
    {
        public string TeamName { get; set; }
        public long GameId { get; set; }
    }
}
