/*
 * An empty request asks for a new TV address; the reply gives the URL, a string Uid and channel
 * info.
 */
using FenneNia.Domain.Entity.Main;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvStation {
    public class ChangeTvAddressReq : IMessage {

    }
    public class ChangeTvAddressResp : IMessage {
        public string NewUrl { get; set; }
        public string Uid { get; set; }
        public ChannelInfo ChannelInfo { get; set; }
    }
}
