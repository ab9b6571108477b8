/*
 * Notifies about a commentator order with the live-room URL, the commentator and user ids, and the
 * channel to watch, using the ChannelInfo from the same namespace.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings
{
    public class NotifyRefereeOrderEntity:IMessage
    {
        /// <summary>
        /// 通知直播间的URL
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 解说Id
        /// </summary>
        public long RefereeId { get; set; }

        public long UserId { get; set; }

        /// <summary>
        /// 新的观看直播间
        /// </summary>
        public ChannelInfo ChannelInfo { get; set; }
    }
}
