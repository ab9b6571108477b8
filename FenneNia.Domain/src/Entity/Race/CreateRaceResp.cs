/*
 * Empty reply to race creation, with no fields beyond the IMessage marker.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Race {
    public class CreateRaceResp : IMessage {
    }
}
