using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class ManageJoinTeamReq : IMessage
    {
        public long TeamId { get; set; }
        /// <summary>
        /// 全部 -1 指定某个就是ApplyId
        /// </summary>
        public long ApplyId { get; set; }
        /// <summary>
        /// 拒绝 2 通过 3
        /// </summary>
        public int Status { get; set; }
    }
}
