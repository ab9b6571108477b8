/*
 * Request body carrying only the text of an anchor channel chat message.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.AnchorChannel
{
    public class SendAnchorMsgReq : IMessage
    {
        /// <summary>
        /// 文字
        /// </summary>
        public string Text { get; set; }
    }
}
