/*
 * Result of one finished battle: match id, bet, win value, start and stop times, map, player count
 * and mode, the per-player GameDetailModel rows, and for points, experience, worth and gold both
 * the change and the new total.
 */
using System.Collections.Generic;
using FenneNia.Domain.Models;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp
{
    public class BattleResultResp : IMessage
    {
        public string MatchId { get; set; }

        public int BetMoney { get; set; }

        /// <summary>
        /// Win is an int, so read its value rather than treating it as a bool.
        /// </summary>
        public int Win { get; set; }

        /// <summary>
        /// StartTime and StopTime are longs, not DateTime; Duration is a separate int and nothing
        /// here computes it from them.
        /// </summary>
        public long StartTime { get; set; }

        public long StopTime { get; set; }

        public int Duration { get; set; }

        public int BattleMapId { get; set; }

        public int GamerNum { get; set; }

        public int GameType { get; set; }

        /// <summary>
        /// Not initialized, so GameDetails is null unless the sender fills it.
        /// </summary>
        public List<GameDetailModel> GameDetails { get; set; }

        /// <summary>
        /// Each gain has a running total beside it; TotalGold alone is a double while its
        /// ChangeGold is an int.
        /// </summary>
        public int GamePoint { get; set; }

        public int TotalGamePoint { get; set; }

        public int ExperienceValue { get; set; }

        public int TotalExperienceValue { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        public int Worth { get; set; }

        /// <summary>
        /// 总市值
        /// </summary>
        public int TotalWorth { get; set; }


        /// <summary>
        /// 总游戏币
        /// </summary>
        public double TotalGold { get; set; }

        /// <summary>
        /// 游戏币变化量
        /// </summary>
        public int ChangeGold { get; set; }
    }
}
