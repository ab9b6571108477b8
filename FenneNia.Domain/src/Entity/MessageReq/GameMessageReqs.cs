/*
 * Client request messages for rooms, teams, game accounts and match reporting. Every class derives
 * from GameMessageReqBase and adds only the fields its action needs. Room requests name a room by
 * RoomName, with Pwd on join, while team requests use TeamId or a target uid. Invitations take two
 * steps: InviteJoinRoomReq names TargetUid, and AcceptInviteJoinRoomReq answers with FromUid and
 * RoomName. ExitRoomReq, RebuildTeamArgsReq and StartRoomMatchReq add no fields.
 */
using System.Collections.Generic;
using FenneNia.Domain.Models;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageReq
{
    public class AcceptInviteJoinRoomReq : GameMessageReqBase //玩家通知被邀请的人是否同意进入指定房间
    {
        public long FromUid { get; set; }

        public string RoomName { get; set; }
    }

    public class AcceptInviteJoinTeamReq : GameMessageReqBase
    {
        public long FromUid { get; set; }
    }

    /// <summary>
    /// Tier and TierLevel are text while Level is an int, so the three game-level fields hold
    /// different kinds of value.
    /// </summary>
    public class BindGameAccountReq : GameMessageReqBase
    {
        /// <summary>
        /// 游戏大区ID
        /// </summary>
        public int RegionId { get; set; }

        /// <summary>
        /// 游戏大区名称
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// 游戏名称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 游戏UID
        /// </summary>
        public long PlayerId { get; set; }

        /// <summary>
        /// 游戏等级
        /// </summary>
        public string Tier { get; set; }

        /// <summary>
        /// 游戏等级
        /// </summary>
        public string TierLevel { get; set; }

        /// <summary>
        /// 游戏等级
        /// </summary>
        public int Level { get; set; }
    }

    public class CreateRoomReq : GameMessageReqBase
    {
        /// <summary>
        /// IsTeam and Type match the same pair in JoinRoomReq, so creating and joining a room carry
        /// the same mode flags.
        /// </summary>
        public bool IsTeam { get; set; }
        public int Type { get; set; }
    }

    public class ExitRoomReq : GameMessageReqBase
    {
    }
    /// <summary>
    /// 队员退出战队
    /// </summary>
    public class ExitTeamArgsReq: GameMessageReqBase
    {
        public long TeamId { get; set; }
    }
    /// <summary>
    /// 获取匹配模式信息
    /// </summary>
    public class GetMatchModelListArgsReq : GameMessageReqBase
    {
        /// <summary>
        /// 当前客户端版本，前后端共同维护
        /// </summary>
        public int Version { get; set; }
    }

    public class InviteJoinRoomReq : GameMessageReqBase//玩家邀请指定玩家进入自己的房间
    {
        public long TargetUid { get; set; }
    }

    /// <summary>
    /// 邀请玩家加入战队
    /// </summary>
    public class InviteJoinTeamReq : GameMessageReqBase
    {
        public long TargetUid { get; set; }

        /// <summary>
        /// InviteJoinTeamReq adds UserName next to TargetUid, while InviteJoinRoomReq sends
        /// TargetUid alone.
        /// </summary>
        public string UserName { get; set; }
    }

    public class JoinRoomReq : GameMessageReqBase
    {
        public string RoomName { get; set; }

        public string Pwd { get; set; }

        public bool IsTeam { get; set; }

        public int Type { get; set; }
    }

    /// <summary>
    /// 加入战队
    /// </summary>
    public class JoinRoomTeamReq : GameMessageReqBase
    {
        public int TeamId { get; set; }
    }

    /// <summary>
    /// 队领踢人
    /// </summary>
    public class KickoutRoomReq : GameMessageReqBase
    {
        public long TargetUid { get; set; }
    }
    /// <summary>
    /// 队长踢出队员
    /// </summary>
    public class KickOutTeamArgsReq: GameMessageReqBase
    {
        /// <summary>
        /// Named targetUid in lower case, unlike TargetUid in KickoutRoomReq, so code reading it
        /// must use this exact name.
        /// </summary>
        public long targetUid { get; set; }
    }
    /// <summary>
    /// Status is an int with three values, while RoomMateInfo reports readiness as a bool.
    /// </summary>
    public class ReadyRoomReq : GameMessageReqBase
    {
        /// <summary>
        /// 0初始状态1准备状2取消准备
        /// </summary>
        public int Status { get; set; }
    }
    /// <summary>
    /// 重组战队
    /// </summary>
    public class RebuildTeamArgsReq : GameMessageReqBase
    {
    }

    /// <summary>
    /// 报告一局比赛的结果
    /// </summary>
    public class ReportBattleResultReq : GameMessageReqBase
    {
        /// <summary>
        /// 报告上一次比赛的结果(游戏里面的MatchId)
        /// </summary>
        public string MatchId { get; set; }

        /// <summary>
        /// gamePlay的游戏ID
        /// </summary>
        public long BattleId { get; set; }

        /// <summary>
        /// 比赛记录
        /// </summary>
        public List<GameDetailModel> GameRecordList { get; set; }

        /// <summary>
        /// 比赛持续时间
        /// </summary>
        public int CostTime { get; set; }
    }

    /// <summary>
    /// 通知比赛开始
    /// </summary>
    public class ReportGameStartReq : GameMessageReqBase
    {
        /// <summary>
        /// 报告上一次比赛的结果(游戏里面的MatchId)
        /// </summary>
        public string MatchId { get; set; }

        /// <summary>
        /// 1赛事
        /// </summary>
        public int Type { get; set; }
    }

    public class SendRoomMsgReq : GameMessageReqBase
    {
        /// <summary>
        /// Per its comment, TeamId is a scope flag rather than a team identifier: 0 for the
        /// sender's team, 1 for all teams.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 0，当前队伍；1，全部队伍
        /// </summary>
        public int TeamId { get; set; }
    }

    /// <summary>
    /// All three options are ints with no range checks here. RoomOptionsChangeResp reports a change
    /// using BetMode, NewBetGold and BotCount.
    /// </summary>
    public class SetRoomOptionsReq : GameMessageReqBase
    {
        public int BetMode { get; set; }

        public int BetGold { get; set; }

        public int BoCount { get; set; }
    }

    /// <summary>
    /// Empty body, so nothing in this class itself names the room being started.
    /// </summary>
    public class StartRoomMatchReq : GameMessageReqBase
    {
    }

    public class UnBindGameAccountReq : GameMessageReqBase
    {
        /// <summary>
        /// AccountId is a long, the same type as PlayerId in BindGameAccountReq.
        /// </summary>
        public long AccountId { get; set; }
    }
}
