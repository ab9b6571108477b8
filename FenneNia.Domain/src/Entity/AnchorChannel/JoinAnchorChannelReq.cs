using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.AnchorChannel
{
    /// <summary>
    /// 加入主播频道
    /// </summary>
    public class JoinAnchorChannelReq : IMessage
    {
        /// <summary>
        /// 频道id
        /// </summary>
        public int ChannelId { get; set; }
    }
}
