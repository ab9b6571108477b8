/*
 * Sets the referee live status, passed as an int rather than a bool.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvStation {
    public class SetRefereeLiveStatusReq : IMessage {
        public int IsLive { get; set; }
    }
}
