using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 加入或邀请俱乐部请求的数据结构
    /// </summary>
    public class ManageApplyClubReq : IMessage
    {
        /// <summary>
        /// 申请者id
        /// </summary>
        public long From { get; set; }
        /// <summary>
        /// 俱乐部编号
        /// </summary>
        public long ClubId { get; set; }
        public List<long> ApplyIds { get; set; }
        /// <summary>
        /// -1通过所有,-2拒绝所有，ApplyIds 不为空是通过个人用 -3 全通过
        /// </summary>
        public long Status { get; set; }
    }
}
