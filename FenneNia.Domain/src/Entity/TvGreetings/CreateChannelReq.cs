/*
 * Requests a channel by ChannelId, which stays zero when not set.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class CreateChannelReq : IMessage {
        /// <summary>
        /// 频道Id 如果是观看频道不用填写
        /// </summary>
        public long ChannelId { get; set; }
    }
}
