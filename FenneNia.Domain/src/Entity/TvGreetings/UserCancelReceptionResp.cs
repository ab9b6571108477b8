/*
 * Reply holding just the user id, the same shape as the request.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class UserCancelReceptionResp : IMessage {
        public long UserId { get; set; }
    }
}
