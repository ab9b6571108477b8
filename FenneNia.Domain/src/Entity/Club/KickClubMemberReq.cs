/*
 * Removes member TargetId from the club and also passes a SetJobId value.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class KickClubMemberReq:IMessage
    {
        public long SetJobId { get; set; }
        public long TargetId { get; set; }
    }
}
