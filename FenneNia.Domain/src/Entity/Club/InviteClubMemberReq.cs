/*
 * Invites the player named by TargetName into club ClubId on behalf of FromId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class InviteClubMemberReq : IMessage
    {
        public long FromId { get; set; }
        public long ClubId { get; set; }
        public string TargetName { get; set; }       
    }

    
}
