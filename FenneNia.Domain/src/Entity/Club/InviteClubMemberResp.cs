/*
 * Club invite message with the target id, application id, club name and inviter name, where Type
 * gives the state of the invite.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class InviteClubMemberResp:IMessage
    {
        public string TargetId { get; set; }
        public string ApplyId { get; set; }
        public string ClubName { get; set; }
        public string formName { get; set; }
        /// <summary>
        /// 0添加,1同意,2拒绝
        /// </summary>
        public string Type { get; set; }
    }
}
