/*
 * Request to wait for reception, carrying only the user's id.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class UserWaitReceptionReq : IMessage {
        public long UserId { set; get; }
    }
}
