/*
 * Asks to change a user's invite setting, with the game given as an int.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Setting {
    public class ChangePlayerInviteReq : IMessage {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }

        public int InviteGame { get; set; }
    }
}
