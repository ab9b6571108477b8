/*
 * Asks how many teams club ClubId has, along with its team limit.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetCountClubTeamReq : IMessage
    {
        public long ClubId { get; set; }
    }
}
