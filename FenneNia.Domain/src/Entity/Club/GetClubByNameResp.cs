/*
 * Search reply listing each matching club as a ClubInfoResult.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubByNameResp : IMessage
    {
        public List<ClubInfoResult> ClubList { get; set; }

    }
}
