/*
 * Carries the id of the club whose members are requested.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 俱乐部成员
    /// </summary>
    public class GetClubMemberReq : IMessage
    {
        public long ClubId { get; set; }
    }
}
