/*
 * Sets whether reception is accepted, sent as an int rather than a bool.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Setting {
    public class ReceptionStatusReq : IMessage {
        public int AcceptReception { get; set; }
    }
}
