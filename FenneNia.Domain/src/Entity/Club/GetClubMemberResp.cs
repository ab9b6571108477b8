/*
 * Club member list reply with online and total member counts as strings. Each GetClubMemberResult
 * gives one member's ids, name, level, worth, status, roles and avatar data.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubMemberResp : IMessage
    {
        public List<GetClubMemberResult> MemberResults { get; set; }
        public string OnlineMember { get; set; }
        public string MemberSum { get; set; }
    }

    /// <summary>
    /// 俱乐部成员信息
    /// </summary>
    public class GetClubMemberResult
    {
        public string MemberId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string Level { get; set; }
        public string Worth { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Roles is a list, so a member may carry zero, one or several Role entries.
        /// </summary>
        public List<Role> Roles { get; set; }
        public int AvatarId { get; set; }
        public string Avatars { get; set; }
        public string AreaName { get; set; }
        public string LolId { get; set; }
    }
}
