/*
 * Common base for sign-in messages that adds nothing beyond implementing IMessage.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Sign {
    public class SignMessageReqBase : IMessage {
        public SignMessageReqBase() {
        }
    }
}
