/*
 * Answers one club invite by ApplyId, with Status choosing whether to refuse or accept it.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class ManageInviteMemberReq : IMessage
    {
        public long ApplyId { get; set; }
        /// <summary>
        /// 拒绝 -2  -3通过
        /// </summary>
        public long Status { get; set; }
    }
}
