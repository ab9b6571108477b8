/*
 * Request to look up a user by the UserName string alone.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class FindUserReq : IMessage
    {
        public string UserName { get; set; }
    }
}
