/*
 * Club limit reply with club entries, the badge URL prefix and the maximum member count as a
 * string.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubLimitResp : IMessage
    {
        public List<ClubInfoResult> ClubInfoResultList { get; set; }
        public string BadgeUrlPrefix { get; set; }
        public string ClubMemberMaxNumber { get; set; }

    }
}
