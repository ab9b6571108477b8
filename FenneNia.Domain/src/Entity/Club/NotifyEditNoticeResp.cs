/*
 * Push sent when a club notice changes, with the new text and its date.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class NotifyEditNoticeResp:IMessage
    {
        public string CreateDate { get; set; }
        public string Notice { get; set; }
    }
}
