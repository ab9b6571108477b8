/*
 * Holds the referee's session as static, process-wide state. Any view model can read or write it.
 * A successful takeover fills in the current order, match result id, game id, area and both team
 * rosters.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Models;

namespace FenneNia.LOLReferee.Common
{
    public static class RefereeData
    {
        /// <summary>
        /// Must be set before a takeover reply arrives, because that handler writes
        /// Player.RefereeInfo.HistoryCount through it.
        /// </summary>
        public static PlayerModel Player { get; set; }

        //当前 Live直播的lol游戏ID
        public static string LolGameId { get; set; }

        public static string WebUrl { get; set; }

        // 当前游戏大区
        public static string AreaName { get; set; }

        public static long CurrOrderId { get; set; }

        public static long MatchModelId { get; set; }
        public static string MatchResultId { get; set; }
        public static List<MatchInfo> MatchModels { get; set; }
        public static List<UserBasicInfo> BlueSideUsers { get; set; }
        public static List<UserBasicInfo> RedSideUsers { get; set; }

        // 0-手动输入，1-Live订单，2-自动获取
        public static int SetUrlType { get; set; }

        // 是否Tv
        public static bool IsTv { get; set; }
    }
}
