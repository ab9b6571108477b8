/*
 * Server messages about rooms, teams, matches and wealth. Every class implements IMessage, and
 * nine of them do so through QueueModelBase, which adds a long TeamId and a long Time to each team
 * or queue notice. The room replies for create, join and accept-invite return a full
 * MatchRoomInfo. Team notices carry smaller payloads keyed by TeamId, and several use NotifyType
 * to mark a plain team (0) or a contest (1).
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp
{
    public class AcceptInviteJoinRoomResp : IMessage
    {
        public MatchRoomInfo Room { get; set; }
    }

    /// <summary>
    /// 赛前双方选择对比赛条件产生分歧
    /// </summary>
    public class RoomOptionsChangeResp : IMessage
    {
        /// <summary>
        /// Names the room by RoomName and the acting player by OperatorUid; SetRoomOptionsReq
        /// carries neither.
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// 操作者Uid
        /// </summary>
        public long OperatorUid { get; set; }

        public int BetMode { get; set; }

        public int NewBetGold { get; set; }

        /// <summary>
        /// BotCount is the count field here, where SetRoomOptionsReq and MatchRoomInfo use BoCount.
        /// </summary>
        public int BotCount { get; set; }
    }
    public class CreateRoomResp : IMessage
    {
        public MatchRoomInfo Room { get; set; }


    }

    public class DestroyRoomResp : IMessage
    {
        /// <summary>
        /// A destroyed room is identified by name only, with Reason as free text. No MatchRoomInfo
        /// travels with it.
        /// </summary>
        public string RoomName { get; set; }

        public string Reason { get; set; }
    }

    public class GetMatchModelListArgsResp : IMessage
    {
        public int GameId { get; set; }
        public int Version { get; set; }
        public List<MatchInfo> Models { get; set; }


    }

    /// <summary>
    /// Carries FromUid, TargetUid and RoomName, which are the fields AcceptInviteJoinRoomReq sends
    /// back.
    /// </summary>
    public class InviteJoinTeamResp : IMessage
    {
        public long FromUid { get; set; }

        public string FromUserName { get; set; }

        public long TargetUid { get; set; }

        public int GameId { get; set; }

        public string RoomName { get; set; }

        /// <summary>
        /// 0队伍1赛事
        /// </summary>
        public int NotifyType { get; set; }
        /// <summary>
        /// 赛事名称
        /// </summary>
        public string ContestName { get; set; }
    }

    public class JoinRoomResp : IMessage
    {
        public MatchRoomInfo Room { get; set; }
    }

    public class JoinTeamResp : IMessage
    {
        /// <summary>
        /// Uses an int TeamId and its own CreateTime rather than deriving from QueueModelBase.
        /// </summary>
        public string RoomName { get; set; }

        public long Uid { get; set; }

        public int TeamId { get; set; }

        public long CreateTime { get; set; }
    }

    public class MatchConfirmResp : IMessage
    {
        public string MatchId { get; set; }

        public long Uid { get; set; }

        public int Status { get; set; }

        public int Type { get; set; }
    }

    #region 战队相关
    /// <summary>
    /// Base for team and queue notices. TeamId identifies the team each derived notice refers to,
    /// and Time is a long.
    /// </summary>
    public class QueueModelBase : IMessage
    {
        /// <summary>
        /// 战队ID
        /// </summary>
        public long TeamId { get; set; }

        /// <summary>
        /// 战队成立时间
        /// </summary>
        public long Time { get; set; }
    }
    public class MatchTeamResultResp : QueueModelBase// 比赛通知进入
    {
        public List<UserBasicInfo> TeamMembers { get; set; }
    }

    public class NotifyExitTeamResp : QueueModelBase// 通知 队员退出状态
    {
        public long ExitUid { get; set; }

        public string RoomName { get; set; }
        /// <summary>
        /// 0队伍1赛事
        /// </summary>
        public int NotifyType { get; set; }
    }

    public class NotifyJoinTeamResp : QueueModelBase// 返回 通知队员状态变化
    {
        public string RoomName { get; set; }
        /// <summary>
        /// 0队伍1赛事
        /// </summary>
        public int NotifyType { get; set; }
        /// <summary>
        /// 0普通房间，1比赛房间
        /// </summary>
        public int TeamType { get; set; }
        /// <summary>
        /// UserBasicInfo holds the one member the notice is about. RefereeResultInfo is the same
        /// RefereeInfo type used by MatchRoomInfo.
        /// </summary>
        public UserBasicInfo UserBasicInfo { get; set; }

        public RefereeInfo RefereeResultInfo { get; set; }
    }

    public class NotifyKickOutTeamResp : QueueModelBase// 通知 队员被踢出战队
    {
        public long OperatorUid { get; set; }

        /// <summary>
        /// Both the acting captain and the removed member are named, so each receiver can tell who
        /// acted on whom.
        /// </summary>
        public long KickedUid { get; set; }

        /// <summary>
        /// 0队伍1赛事
        /// </summary>
        public int NotifyType { get; set; }
    }

    public class NotifyMatchCancelResp : QueueModelBase
    {
        public int GameId { get; set; }
    }
    /// <summary>
    /// 匹配成功
    /// </summary>
    public class NotifyMatchStartResp : QueueModelBase//通知开始确定
    {
        public int MatchType { get; set; }

        public int GameId { get; set; }

        public int AverageTime { get; set; }
    }
    /// <summary>
    /// 赛事报名成功
    /// </summary>
    public class NotifyRaceContestResp : IMessage
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }
    }

    /// <summary>
    /// 赛事退赛
    /// </summary>
    public class NotifyRaceInvalidResp : IMessage
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }
    }

    public class NotifyRefereeReceiveSuccessResp : IMessage
    {
        /// <summary>
        /// Wraps one MatchResultModel, with the same red/blue sides and RefereeInfo shape used for
        /// referee matching.
        /// </summary>
        public MatchResultModel MatchResult { get; set; }
    }

    public class NotifyTeamCreateResp : QueueModelBase// 通知 队伍创建成功
    {
        /// <summary>
        /// TeamMembers is the full member list, and CreateTime is kept apart from the inherited
        /// Time.
        /// </summary>
        public List<UserBasicInfo> TeamMembers { get; set; }

        /// <summary>
        /// 队伍创建时间
        /// </summary>
        public long CreateTime { get; set; }
    }

    public class NotifyTeamDestroyResp : QueueModelBase// 通知 队伍销毁成功
    {
        public long DestoryType { get; set; }
    }

    #endregion


    /// <summary>
    /// Wealth amounts are doubles. ChangeWealth is the change and NewWealth is the balance after
    /// it, so with ChangeWealth 50 and NewWealth 150 the balance before was 100.
    /// </summary>
    public class PlayerWealthResp : IMessage
    {
        //玩家的ID
        public long Uid { get; set; }

        //货币类型 0:金币 1:钻石
        public int Type { get; set; }

        //变化多少
        public double ChangeWealth { get; set; }

        //变化后拥有多少
        public double NewWealth { get; set; }

        //变化原因
        public string Reason { get; set; }
    }

    public class StartMatchResultResp : QueueModelBase// 匹配到对手
    {
        public int AverageTime { get; set; }

        /// <summary>
        /// CancelNumber and RemainTime are ints whose units are not fixed by this class.
        /// </summary>
        public int CancelNumber { get; set; }

        public int RemainTime { get; set; }
    }

    /// <summary>
    /// 用户签到发送通知
    /// </summary>
    public class UserSignResp : IMessage
    {
        /// <summary>
        /// 当日奖励
        /// </summary>
        public string RewardName { get; set; }
    }
}
