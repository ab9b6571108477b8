/*
 * Holds process-wide static state for the referee session: the signed-in player, game and area
 * identifiers, the order and match being handled, both sides' player lists and TV flags. Nothing
 * here is initialised, so every property starts null, zero or false until other code assigns it.
 */
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Models;

namespace FenneNia.TvGreetings.Common
{
    /// <summary>
    /// Player must be set before an order takeover succeeds, because MatchingOrderViewModel writes
    /// the new channel id and stream link straight into Player.TvInfo.
    /// </summary>
    public static class RefereeData
    {

        /// <summary>
        /// 士官信息
        /// </summary>
        public static PlayerModel Player { get; set; }

        /// <summary>
        /// LOL游戏ID
        /// </summary>
        public static string LolGameId { get; set; }

        /// <summary>
        /// 士官网页URL
        /// </summary>
        public static string WebUrl { get; set; }

        /// <summary>
        /// 机器人游戏区
        /// </summary>
        public static string AreaName { get; set; }

        //当前处理接待单的ID
        public static long CurrOrderId { get; set; }

        //当前比赛的ID
        public static long MatchModelId { get; set; }

        //当前比赛的结果ID
        public static string MatchResultId { get; set; }

        //当前比赛单方信息
        public static System.Collections.Generic.List<MatchInfo> MatchModels { get; set; }

        //当前比赛蓝方玩家信息
        public static System.Collections.Generic.List<UserBasicInfo> BlueSideUsers { get; set; }

        //当前比赛红方玩家信息
        public static System.Collections.Generic.List<UserBasicInfo> RedSideUsers { get; set; }

        /// <summary>
        /// 输出URL的类型
        /// 1:完整URL
        /// 2:MID_URL
        /// </summary>
        public static int SetUrlType { get; set; }

        /// <summary>
        /// 是否有电视
        /// </summary>
        public static bool IsTv { get; set; }
    }
}
