/*
 * Cancels or forfeits a match: GameId comes from the base class, MatchId names the match and
 * Status picks the cancel or forfeit case.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Hearthstone
{
    public class CancelGameReq : GameMessageReqBase
    {
        /// <summary>
        /// 匹配编号
        /// </summary>
        public string MatchId { get; set; }
        /// <summary>
        /// 1:取消游戏，2:红方弃权，3蓝方弃权
        /// </summary>
        public int Status { get; set; }
    }
}
