/*
 * Request body naming the anchor channel a user wants to leave.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.AnchorChannel
{
    public class QuitAnchorChannelReq : IMessage
    {
        /// <summary>
        /// 频道id
        /// </summary>
        public int ChannelId { get; set; }
    }
}
