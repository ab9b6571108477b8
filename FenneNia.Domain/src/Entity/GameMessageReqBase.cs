/*
 * Base request carrying GameId, from which game-specific match requests derive.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity
{
    public class GameMessageReqBase : IMessage
    {
        /// <summary>
        /// 游戏编号
        /// </summary>
        public int GameId { get; set; }
    }
}
