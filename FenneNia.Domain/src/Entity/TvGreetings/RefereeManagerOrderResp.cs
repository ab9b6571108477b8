/*
 * Reply wrapping a single RefereeReceiveInfo entry.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class RefereeManagerOrderResp : IMessage {
        public RefereeReceiveInfo RefereeReceiveInfo { get; set; }
    }
}
