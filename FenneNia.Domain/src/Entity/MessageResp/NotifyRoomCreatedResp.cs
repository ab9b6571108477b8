/*
 * Room-created notice with Msg text, an integer NotifyType and the MatchId it concerns.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp
{
    public class NotifyRoomCreatedResp : IMessage
    {
        public string Msg { get; set; }
        public int NotifyType { get; set; }
        public string MatchId { get; set; }
    }
}
