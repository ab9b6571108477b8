/*
 * Reply that returns a club name after the name check.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class CheckClubNameResp : IMessage
    {
        public string ClubName { get; set; }
    }
}
