/*
 * Lists the club members who can be invited, for a given club and game.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetClubFriendReq : IMessage
    {
        public long ClubId { get; set; }
        public long GameId { get; set; }        
    }
}
