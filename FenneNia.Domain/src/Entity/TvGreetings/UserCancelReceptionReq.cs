/*
 * Asks to cancel reception for the user with this id.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class UserCancelReceptionReq : IMessage {
        public long UserId { get; set; }
    }
}
