/*
 * Models for player profiles, game records and match history. Record lookups nest:
 * GetUserRecordInfoReq selects by GameId, RecordType, MatchName and UserName.
 * GetUserRecordInfoResp returns a UserRecordInfo that bundles BaseUserInfo, a UserHonorInfo
 * win/loss summary and a list of per-match BaseUserRecordInfo rows. GetMatchCollectionResp lists
 * BaseRecordInfo entries, and SearchUserInfoReq gathers base info, game accounts and
 * MatchNameBoxInfos in one message.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.Race;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Profile
{
    public class BaseRecordInfo
    {
        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 赛事ID
        /// </summary>
        public long MatchId { get; set; }

        /// <summary>
        /// 赛事名称、对局名称
        /// </summary>
        public string MatchName { get; set; }

        /// <summary>
        /// Returns MatchName as the record's text, so an entry with no MatchName set yields null
        /// rather than a string.
        /// </summary>
        public override string ToString()
        {
            return MatchName;
        }
    }
    public class BaseUserInfo
    {
        public long UserId { get; set; }

        public string UserName { get; set; }
        public int AvatarId { get; set; }
        /// <summary>
        /// WealthNumber is a double while Diamond is an int, so gold may hold fractions and
        /// diamonds may not.
        /// </summary>
        public double WealthNumber { get; set; }
        public int Diamond { get; set; }
    }

    /// <summary>
    /// One row of a player's match record, with kills, deaths, assists, in-game gold, experience
    /// and the hero used. CreateTime is kept as a string here, unlike the long times elsewhere.
    /// </summary>
    public class BaseUserRecordInfo
    {
        /// <summary>
        /// 对局记录ID
        /// </summary>
        public string RiMatchId { get; set; }

        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 赛事Data
        /// </summary>
        public string RiMatchName { get; set; }

        /// <summary>
        /// 赛事结果
        /// </summary>
        public string RiMatchResult { get; set; }

        /// <summary>
        /// 玩家击杀对手人数
        /// </summary>
        public int Killed { get; set; }

        /// <summary>
        /// 玩家死亡人数
        /// </summary>
        public int Death { get; set; }

        /// <summary>
        /// 助攻
        /// </summary>
        public int Assists { get; set; }

        /// <summary>
        /// 游戏内金币(经济)
        /// </summary>
        public int Gold { get; set; }

        /// <summary>
        /// 经验(经济)
        /// </summary>
        public long Experience { get; set; }

        /// <summary>
        /// 英雄ID
        /// </summary>
        public long HeroId { get; set; }

        /// <summary>
        /// 英雄头像
        /// </summary>
        public string HeroPic { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// BattleId is a long, the same type as BattleId in ReportBattleResultReq.
        /// </summary>
        public long BattleId { get; set; }
    }

    public class GetGameRecordReq : IMessage
    {
    }

    public class GetGameRecordResp : IMessage
    {
        public List<BaseGameInfo> BaseGameInfoList { get; set; }

        /// <summary>
        /// RecordType is a string here and in SearchUserInfoReq, but an int in
        /// GetMatchCollectionReq, GetUserRecordInfoReq and MatchNameBoxInfos.
        /// </summary>
        public string RecordType { get; set; }
    }

    public class GetMatchCollectionReq : IMessage
    {
        /// <summary>
        /// UserId is an int here, while BaseUserInfo and UserRecordInfo hold UserId as a long.
        /// </summary>
        public int UserId { get; set; }
        public int GameId { get; set; }
        public int RecordType { get; set; }
    }

    public class GetMatchCollectionResp : IMessage
    {
        public List<BaseRecordInfo> BaseRecordInfoList { get; set; }
    }

    public class GetUserRecordInfoReq : IMessage
    {
        public int GameId { get; set; }

        /// <summary>
        /// 赛事ID、对局记录ID
        /// </summary>
        public int RecordType { get; set; }

        public string MatchName { get; set; }
        /// <summary>
        /// 赛事时、钻石UID；对局时、约战UID
        /// </summary>
        public string UserName { get; set; }
    }

    public class GetUserRecordInfoResp : IMessage
    {
        public UserRecordInfo UserRecordInfo { get; set; }
    }

    /// <summary>
    /// Implements IMessage and also appears as the element type of
    /// SearchUserInfoReq.MatchNameBoxInfos. MatchId is a long here.
    /// </summary>
    public class MatchNameBoxInfos : IMessage
    {
        public int GameId { get; set; }
        public int RecordType { get; set; }
        /// <summary>
        /// 赛事id
        /// </summary>
        public long MatchId { get; set; }
        /// <summary>
        /// 赛事名称
        /// </summary>
        public string MatchName { get; set; }
    }

    /// <summary>
    /// Carries a full profile payload of base info, game accounts and match name entries rather
    /// than search terms.
    /// </summary>
    public class SearchUserInfoReq : IMessage
    {
        /// <summary>
        /// 玩家基础信息
        /// </summary>
        public BaseUserInfo BaseUserInfo { get; set; }

        /// <summary>
        /// 玩家游戏UID信息
        /// </summary>
        public List<BaseGameInfo> BaseGameInfoList { get; set; }

        public string RecordType { get; set; }

        public List<MatchNameBoxInfos> MatchNameBoxInfos { get; set; }
    }

    /// <summary>
    /// 玩家段位信息(胜负平)
    /// </summary>
    public class UserHonorInfo
    {
        public long UserId { get; set; }
        public int GameId { get; set; }
        public int WinCount { get; set; }
        public int FailCount { get; set; }
        public int DrawCount { get; set; }
        /// <summary>
        /// Points is a long, wider than the int Points in PointsInfo.
        /// </summary>
        public long Points { get; set; }
        public string HonorImage { get; set; }
    }

    public class UserRecordInfo
    {
        public long UserId { get; set; }

        public int GameId { get; set; }

        /// <summary>
        /// BaseUserRecordInfos holds the per-match rows, while BaseUserInfo and UserHonorInfo add
        /// the player's profile and win/fail/draw totals.
        /// </summary>
        public List<BaseUserRecordInfo> BaseUserRecordInfos { get; set; }

        public BaseUserInfo BaseUserInfo { get; set; }
        public UserHonorInfo UserHonorInfo { get; set; }
    }
}
