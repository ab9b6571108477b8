/*
 * Push payload sent after a club or team change. The type field picks which kind of change it
 * describes. The team fields carry the team's id, name, current member count and member limit.
 * Several members, such as clubId and uid, are public fields rather than properties.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 俱乐部管理员修改后
    /// </summary>
    public class ClubModifyResp : IMessage
    {
        public string jobId { get; set; }
        public long clubId;
        public long uid;
        public string userName;
        public long operatorUid;
        public string operatorUserName;
        public string jobName;
        public string desc { get; set; }
        public long ts { get; set; }
        /// <summary>
        /// 推送类型 0踢出俱乐部，1踢出战队 2，解散战队 3,词战队中踢出 ，4，职务修改,5成员添加战队
        /// </summary>
        public int type { get; set; }
        public int teamId { get; set; }
        public int maxTeamMember { get; set; }
        public int countTeamMember { get; set; }
        public string teamName { get; set; }
        public string gold { get; set; }
    }
}
