/*
 * Reports a match outcome: GameId comes from the base class, MatchId names the match and
 * GameResult holds the outcome code.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Hearthstone
{
    public class GameResultReq : GameMessageReqBase
    {
        /// <summary>
        /// 匹配编号
        /// </summary>
        public string MatchId { get; set; }

        /// <summary>
        /// [0校验，2胜利，3平局，4失败]
        /// </summary>
        public int GameResult { get; set; }
    }
}
