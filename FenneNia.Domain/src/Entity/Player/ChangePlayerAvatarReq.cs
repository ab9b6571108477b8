/*
 * Asks to set the avatar id of the user given by UserId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Player
{
    public class ChangePlayerAvatarReq : IMessage
    {
        public long UserId { get; set; }

        public int AvatarId { get; set; }
    }
}
