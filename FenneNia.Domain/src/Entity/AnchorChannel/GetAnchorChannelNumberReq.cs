using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.AnchorChannel
{
    /// <summary>
    /// 查看主播频道人数
    /// </summary>
    public class GetAnchorChannelNumberReq : IMessage
    {
        /// <summary>
        /// 频道id
        /// </summary>
        public int ChannelId { get; set; }
    }
}
