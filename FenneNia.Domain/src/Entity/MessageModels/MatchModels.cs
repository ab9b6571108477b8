/*
 * Shared models that other messages embed. MatchInfo fills GetMatchModelListArgsResp.Models, and
 * MatchRoomInfo is the Room in the create, join and accept-invite responses. MatchResultModel is
 * the payload of NotifyRefereeReceiveSuccessResp. RefereeInfo and UserBasicInfo are reused across
 * these types, and RoomMateInfo adds a ready flag to a user inside a room. None of these classes
 * implements IMessage itself.
 */
using System.Collections.Generic;

namespace FenneNia.Domain.Entity.MessageModels
{
    /// <summary>
    /// One entry per match mode. FreeGold and MaxEarnGold are long while the other gold amounts are
    /// int, so only those two can hold values beyond int range.
    /// </summary>
    public class MatchInfo
    {
        public int LoseEarnGold { get; set; }

        public int Sort { get; set; }
        public string ModelName { get; set; }
        public string HeadIcon { get; set; }

        public string BackgroundImage { get; set; }
        public string GoldImage { get; set; }
        public string MapName { get; set; }
        public int BetGold { get; set; }
        public int MinLevel { get; set; }
        public int MinPoints { get; set; }
        public int WinGold { get; set; }
        public string GameType { get; set; }

        public string EstimateGameTime { get; set; }

        public bool Enabled { get; set; }

        public string DetailHeadIcon { get; set; }

        public string DetailBackgroundImage { get; set; }
        public string SingleDefeatSystem { get; set; }
        /// <summary>
        /// 免费赚钱，每日限制获取的金币数量
        /// </summary>
        public long FreeGold { get; set; }

        /// <summary>
        /// 最大赚钱记录，单次赚钱模式
        /// </summary>
        public long MaxEarnGold { get; set; }
    }

    public class MatchResultModel
    {
        public string MatchResultId { get; set; }

        public int MatchType { get; set; }

        /// <summary>
        /// Red and blue sides hold UserBasicInfo directly, with no ready flag, unlike
        /// MatchRoomInfo, which wraps members in RoomMateInfo.
        /// </summary>
        public List<UserBasicInfo> RedSideUsers { get; set; }

        public List<UserBasicInfo> BlueSideUsers { get; set; }

        public RefereeInfo RefereeResultInfo { get; set; }
    }

    public class MatchRoomInfo
    {
        public string RoomName { get; set; }

        public string Pwd { get; set; }

        public long OwnerUid { get; set; }

        public int GameId { get; set; }

        #region 赛事相关程序
        /// <summary>
        /// 赛事id
        /// </summary>
        public string ContestId { get; set; }

        /// <summary>
        /// 赛事名称
        /// </summary>
        public string ContestName { get; set; }
        #endregion

        /// <summary>
        /// Team1 and Team2 hold RoomMateInfo, so each member carries IsReady along with its
        /// UserBasicInfo.
        /// </summary>
        public List<RoomMateInfo> Team1 { get; set; }

        public List<RoomMateInfo> Team2 { get; set; }

        /// <summary>
        /// RefereeId is a bare uid kept beside RefereeResultInfo, which carries the referee's name,
        /// Url, avatar and area.
        /// </summary>
        public long RefereeId { get; set; }
        public string MapName { get; set; }
        public string MatchMode { get; set; }
        /// <summary>
        /// BetMode, BetGold and BoCount have the same names and int types as in SetRoomOptionsReq.
        /// </summary>
        public int BetMode { get; set; }
        public int BetGold { get; set; }
        public long CreateTime { get; set; }
        public string Stage { get; set; }
        public string TeamScore { get; set; }

        public int BoCount { get; set; }
        /// <summary>
        /// CurrentBoCount is a separate int beside BoCount. Neither has bounds enforced here.
        /// </summary>
        public int CurrentBoCount { get; set; }

        public RefereeInfo RefereeResultInfo { get; set; }
    }

    public class RefereeInfo
    {
        public long RefereeUserId { get; set; }
        public int HistoryCount { get; set; }
        public string RefereeUserName { get; set; }
        public string Url { get; set; }
        public string Avatars { get; set; }
        public string LolGameId { get; set; }
        /// <summary>
        /// 战区名称
        /// </summary>
        public string AreaName { get;  set; }
    }

    public class RoomMateInfo
    {
        public bool IsReady { get; set; }

        public UserBasicInfo UserBasicInfo { get; set; }
    }
}
