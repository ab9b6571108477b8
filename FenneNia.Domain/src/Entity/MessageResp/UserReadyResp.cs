/*
 * Reports a user's ready status in a named room, with a numeric creation time.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp {
    public class UserReadyResp : IMessage {

        public string RoomName { get; set; }

        public long Uid { get; set; }

        public bool Status { get; set; }

        public long CreateTime { get; set; }
    }
}
