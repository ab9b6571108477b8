/*
 * Result of a user lookup: the matching user's Uid and UserName.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class FindUserResp : IMessage
    {
        public long Uid { get; set; }
        public string UserName { get; set; }
    }
}
