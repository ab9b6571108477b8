/*
 * Push about joining a club, giving the club name and the sender id, with Status telling an invite
 * from an application.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class NotifyJoinClubResp : IMessage
    {
        public string FormId { get; set; }
        public string ClubName { get; set; }
        /// <summary>
        /// 8被邀请，9申请
        /// </summary>
        public string Status { get; set; }
    }
}
