using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 加入或邀请俱乐部请求的数据结构
    /// </summary>
    public class ApplyClubReq : IMessage
    {
        public long FromId { get; set; }
        /// <summary>
        /// 俱乐部编号
        /// </summary>
        public long ClubId { get; set; }
    }
}
