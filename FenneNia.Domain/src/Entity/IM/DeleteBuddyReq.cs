using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    /// <summary>
    /// 删除联系人
    /// </summary>
    public class DeleteBuddyReq : IMessage
    {
        /// <summary>
        /// 目标用户 ID
        /// </summary>
        public long TargetUid { get; set; }
    }
}
