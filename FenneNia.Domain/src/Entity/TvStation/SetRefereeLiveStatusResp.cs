/*
 * Reply wrapping one VideoMessageInfo value, which stays null unless assigned.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvStation {
    public class SetRefereeLiveStatusResp : IMessage {
        public VideoMessageInfo VideoMessage { get; set; }
    }
}
