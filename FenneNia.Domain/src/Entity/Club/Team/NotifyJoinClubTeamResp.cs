/*
 * Push about a team invitation, carrying the application id, sender and target ids and names, and
 * the team and its game. Type gives the step, and its codes are ordered differently from those in
 * InviteClubMemberResp.
 */
using System;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    /// <summary>
    /// 邀请 加入战队
    /// </summary>
    public class NotifyJoinClubTeamResp : IMessage
    {
        public long ApplyId { get; set; }
        public long FromUid { get; set; }
        public string FromUserName { get; set; }
        public long TargetUid { get; set; }
        public string TargetName { get; set; }
        public long GameId { get; set; }
        public string TeamName { get; set; }
        public long TeamId { get; set; }
        /// <summary>
        /// Type=0 同意,1 拒绝 ,2 添加
        /// </summary>
        public long Type { get; set; }
    }
}
