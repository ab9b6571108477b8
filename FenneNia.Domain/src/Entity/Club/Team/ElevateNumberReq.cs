/*
 * Request body for the ElevateNumber command, naming a team and its game.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class ElevateNumberReq : IMessage
    {
        public long GameId { get; set; }
        public long TeamId { get; set; }
    }
}
