/*
 * Collects a match room's settings, progress and two participants plus a referee for display,
 * built from a MatchRoomInfo message. The constructor creates the blue player, red player and
 * referee objects so that ToRoomModel can fill them in place. ToRoomModel first copies the scalar
 * fields, then the referee when present, then only the first member of each team. Each team
 * entry's ready flag overrides the one converted from its user info.
 */
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.MessageModels;

namespace FenneNia.Domain.Models.Hearthstone
{
    public class RoomModel
    {
        public RoomModel()
        {
            BluePlayer = new PlayerProfileModel();
            RedPlayer = new PlayerProfileModel();
            RefereeInfo = new HsRefereeModel();
        }

        public EnumRoomType RoomType { get; set; }

        /// <summary>
        /// 房间名
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// 房间密码
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// 房主Id
        /// </summary>
        public long OwnerUid { get; set; }

        /// <summary>
        /// 游戏Id
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 赛事名称
        /// </summary>
        public string RaceName { get; set; }

        /// <summary>
        /// 裁判Id
        /// </summary>
        public long RefereeId { get; set; }

        /// <summary>
        /// 地图名称
        /// </summary>
        public string MapName { get; set; }

        /// <summary>
        /// 赛制（0-BO1 1-BO2 2-BO3 3-BO5 4-BO7)
        /// </summary>
        public string MatchMode { get; set; }

        /// <summary>
        /// 赌注模式（0-不赌注，1-竞猜，2-银牌，3-金牌）
        /// </summary>
        public int BetMode { get; set; }

        /// <summary>
        /// BO赌注金额
        /// </summary>
        public int BetGold { get; set; }

        /// <summary>
        /// 获胜局数
        /// </summary>
        public int BlackOps { get; set; }

        /// <summary>
        /// 当前局
        /// </summary>
        public int CurrentBoCount { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreateTime { get; set; }

        /// <summary>
        /// 对战局
        /// </summary>
        public string Stage { get; set; }

        public string TeamScore { get; set; }

        /// <summary>
        /// 蓝队
        /// </summary>
        public PlayerProfileModel BluePlayer { get; set; }

        /// <summary>
        /// 红队
        /// </summary>
        public PlayerProfileModel RedPlayer { get; set; }

        /// <summary>
        /// 裁判信息
        /// </summary>
        public HsRefereeModel RefereeInfo { get; set; }

        /// <summary>
        /// info must be non-null, since its fields are read with no guard. RoomType is not set by
        /// this method and keeps whatever value it had.
        /// </summary>
        public void ToRoomModel(MatchRoomInfo info)
        {
            RoomName = info.RoomName;
            Pwd = info.Pwd;
            OwnerUid = info.OwnerUid;
            GameId = info.GameId;
            RaceName = info.ContestName;
            RefereeId = info.RefereeId;
            MapName = info.MapName;
            MatchMode = info.MatchMode;
            BetMode = info.BetMode;
            BetGold = info.BetGold;
            CreateTime = info.CreateTime;
            Stage = info.Stage;
            // BlackOps receives the source's BoCount, and CurrentBoCount receives the current game
            // number.
            BlackOps = info.BoCount;
            CurrentBoCount = info.CurrentBoCount;
            TeamScore = info.TeamScore;

            // When RefereeResultInfo is null, the referee object keeps its previous values instead
            // of being reset.
            if (info.RefereeResultInfo != null)
            {
                RefereeInfo.ToRefereeModel(info.RefereeResultInfo);
            }
            // Only Team1[0] is read. For example, a list of three entries fills BluePlayer from
            // the first entry and ignores the other two. An empty or null list leaves BluePlayer
            // unchanged.
            if (info.Team1 != null && info.Team1.Count > 0)
            {
                BluePlayer.ToPlayerProfileModel(info.Team1[0].UserBasicInfo);
                // Runs after ToPlayerProfileModel so the team entry's IsReady replaces the value
                // that was converted from ConfirmStatus.
                BluePlayer.IsReady = info.Team1[0].IsReady;
            }
            if (info.Team2 != null && info.Team2.Count > 0)
            {
                // The red side follows the same first-entry rule and the same IsReady override
                // order.
                RedPlayer.ToPlayerProfileModel(info.Team2[0].UserBasicInfo);
                RedPlayer.IsReady = info.Team2[0].IsReady;
            }

        }
    }
}
