/*
 * Defines the race messages and the data they carry: hot, paged and self-published race lists,
 * creation options, rules, bracket details, per-user schedules, battle reports, and team or
 * individual registration. Each Req/Resp class implements IMessage and usually wraps one data
 * class or list. For example, GetMyWholeRaceResp holds MyRaceInfo, whose schedule entries hold two
 * RoundTeamInfo sides, and GetMyRaceStageResp holds MyRaceStageInfo, whose rounds hold
 * MyRaceTeamInfo players. Apart from two ToString overrides there is no logic; every property is
 * an auto property, so strings and lists start null and numbers and flags start at zero or false.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Race
{
    /// <summary>
    /// Area choice listed in GetRaceConfigsResp.AreaInfos and RaceFilterBoxResp.RegionList;
    /// GameTypeId links the area to a game type only by number.
    /// </summary>
    public class BaseGameArea
    {
        public int AreaId { get; set; }
        public string AreaName { get; set; }
        public int GameTypeId { get; set; }

        /// <summary>
        /// Returns AreaName unchanged, so wherever the object is turned into text it shows as its
        /// area name; a null AreaName gives null rather than the type name.
        /// </summary>
        public override string ToString() {

            return this.AreaName;
        }
    }

    /// <summary>
    /// Game choice listed in GetRaceConfigsResp.GameInfos. GameId is long here but int in
    /// GetRaceConfigsReq, GetWholeRaceReq and RaceInfo, so copying it into those needs an explicit
    /// cast, and a value above int.MaxValue would not fit.
    /// </summary>
    public class BaseGameInfo {
        public long GameId { get; set; }
        public string GameName { get; set; }
        public string GameShortName { get; set; }

        /// <summary>
        /// Returns GameName only, so GameShortName never appears in the text form.
        /// </summary>
        public override string ToString() {

            return this.GameName;
        }

    }

    /// <summary>
    /// Has no fields: the hot-race request sends no user, filter or paging data.
    /// </summary>
    public class GetHotRaceReq : IMessage
    {
    }

    public class GetHotRaceResp : IMessage
    {
        /// <summary>
        /// List of RaceInfo, null until assigned. The name starts lower case, unlike
        /// RaceManageResp.MatchResults, and anything that refers to it by name must use this exact
        /// spelling.
        /// </summary>
        public List<RaceInfo> matchResults { get; set; }
    }

    /// <summary>
    /// Wraps one MyRaceReportDetailsInfo, the report of a single battle with team totals and player
    /// records.
    /// </summary>
    public class GetMyRaceReportDetailsResp : IMessage {
        public MyRaceReportDetailsInfo BattleDetail { get; set; }
    }

    /// <summary>
    /// Selects one stage pairing for a user. AgendaId has the same long type as
    /// MyRaceScheduleInfo.AgendaId, and TeamA and TeamB share the long type of
    /// RoundTeamInfo.TeamId. Values from a schedule entry and its JoinMatchTeamA and JoinMatchTeamB
    /// therefore fit here without conversion.
    /// </summary>
    public class GetMyRaceStageReq : IMessage
    {
        public long UserId { get; set; }
        public long AgendaId { get; set; }
        public long TeamA { get; set; }
        public long TeamB { get; set; }
    }

    public class GetMyRaceStageResp : IMessage
    {
        /// <summary>
        /// Holds the stage view: both team names and logos, the rank string and the rounds in
        /// MessageList.
        /// </summary>
        public MyRaceStageInfo MatchAgendaMessage { get; set; }
    }

    /// <summary>
    /// BattleId has the same long type as MyRaceRoundInfo.BattleId, so a round entry can supply the
    /// id for its full report.
    /// </summary>
    public class GetMyRaceReportDetailsReq : IMessage {
        /// <summary>
        /// 用户id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 流程id
        /// </summary>
        public long BattleId { get; set; }
    }

    /// <summary>
    /// 查看我发布的赛事信息
    /// </summary>
    public class GetMyWholeRaceReq : IMessage {

        public long UserId { get; set; }
    }

    public class GetMyWholeRaceResp : IMessage {
        /// <summary>
        /// Wraps MyRaceInfo, whose ScheduleList holds the schedule entries; either level may be
        /// null.
        /// </summary>
        public MyRaceInfo CountTimeAndMatch { get; set; }
    }

    public class GetRaceConfigsReq : IMessage
    {
        /// <summary>
        /// The only input. It is an int, unlike the long BaseGameInfo.GameId returned in the
        /// response lists.
        /// </summary>
        public int GameId { get; set; }
    }
    public class GetRaceConfigsResp : IMessage
    {
        /// <summary>
        /// Creation options arrive as strings in RaceConfigs, with area and game choices in
        /// separate lists. All three start null, so a reader has to allow for any of them missing.
        /// </summary>
        public RaceConfigs CreateMatchBox { get; set; }
        public List<BaseGameArea> AreaInfos { get; set; }
        public List<BaseGameInfo> GameInfos { get; set; }
    }

    /// <summary>
    /// Filter and paging request for the full race list. ExistPwd, BonusRange and JoinUserCount
    /// share names with the string option fields of RaceFilterBox, but here they are ints. Any
    /// field left unset is sent as zero.
    /// </summary>
    public class GetWholeRaceReq : IMessage {
        public long UserId { get; set; }
        public int ExistPwd { get; set; }
        public int BonusRange { get; set; }
        public int JoinUserCount { get; set; }
        public int MatchStatus { get; set; }
        public int GameId { get; set; }
        public int AreaId { get; set; }
        /// <summary>
        /// Offset and PageSize request one page; RacePageInfo has matching Offset and Limit fields
        /// plus Total.
        /// </summary>
        public int Offset { get; set; }
        public int PageSize { get; set; }
    }

    public class GetWholeRaceResp : IMessage {
        /// <summary>
        /// Total appears both here and in MatchPageList.Total. Nothing in these classes keeps the
        /// two equal, so code should read the count from one of them consistently.
        /// </summary>
        public RacePageInfo MatchPageList { get; set; }
        public int Total { get; set; }
    }

    public class IndividualRegisterReq : IMessage
    {
        public long MatchId { get; set; }
        public long GameId { get; set; }
        public long UserId { get; set; }
    }


    public class IndividualRegisterResp : IMessage {
        /// <summary>
        /// Fee as a double, the same type as SubmitIndividualRegisterReq.ApplyFee, so the amount
        /// shown can be sent back without conversion.
        /// </summary>
        public double ApplyFee { get; set; }
        public UserInfo UserInfo { get; set; }
    }

    public class MyRaceInfo
    {
        /// <summary>
        /// Stays null until assigned, which a reader must tell apart from an empty list.
        /// </summary>
        public List<MyRaceScheduleInfo> ScheduleList { get; set; }
    }

    /// <summary>
    /// One player's row in a battle report: platform and avatar data, rank points and strength,
    /// hero, six item slots, gold, kills, deaths, assists and further combat totals. Most
    /// statistics use snake_case names, unlike the PascalCase fields at the top, and any access by
    /// name must use them exactly as written.
    /// </summary>
    public class MyRacePlayerReportDetailsInfo {
        /// <summary>
        /// 王者荣耀积分
        /// </summary>
        public int AddCupe { get; set; }
        /// <summary>
        /// 平台名称
        /// </summary>
        public string PingTaiName { get; set; }
        /// <summary>
        /// 头像 
        /// </summary>
        public int AvatarId { get; set; }
        /// <summary>
        /// QQ头像
        /// </summary>
        public string Avatars { get; set; }
        /// <summary>
        /// 段位积分
        /// </summary>
        public int Points { get; set; }
        /// <summary>
        /// 实力值
        /// </summary>
        public int PinTaiExp { get; set; }
        /// <summary>
        /// 用户id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 英雄名称
        /// </summary>
        public string heroName { get; set; }
        /// <summary>
        /// qqid
        /// </summary>
        public string qquin { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// champion_id is an int id while heroName is a string; nothing here keeps the two
        /// consistent.
        /// </summary>
        public int champion_id { get; set; }
        /// <summary>
        /// 战队id
        /// </summary>
        public int team { get; set; }
        /// <summary>
        /// 用户等级
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 经验值
        /// </summary>
        public int exp { get; set; }
        /// <summary>
        /// win is an int, whereas MyRaceReportDetailsInfo.MyTeamFightResult is a bool, so comparing
        /// them needs an explicit mapping.
        /// </summary>
        public int win { get; set; }
        /// <summary>
        /// 第一件装备
        /// </summary>
        public int item0 { get; set; }
        /// <summary>
        /// 第二件装备
        /// </summary>
        public int item1 { get; set; }
        /// <summary>
        /// 第三件装备
        /// </summary>
        public int item2 { get; set; }
        /// <summary>
        /// 第四件装备
        /// </summary>
        public int item3 { get; set; }
        /// <summary>
        /// 第五件装备
        /// </summary>
        public int item4 { get; set; }
        /// <summary>
        /// 第六件装备
        /// </summary>
        public int item5 { get; set; }
        /// <summary>
        /// 总金钱
        /// </summary>
        public int gold_earned { get; set; }
        /// <summary>
        /// 买装备的总金额(除去卖出返还金额)
        /// </summary>
        public int gold_spent { get; set; }
        /// <summary>
        /// Per-player kill total. The report-level OneKill and TwoKill are separate fields and are
        /// not computed from these records in these classes.
        /// </summary>
        public int champions_killed { get; set; }
        /// <summary>
        /// 死亡总次数
        /// </summary>
        public int num_deaths { get; set; }
        /// <summary>
        /// 助攻总次数
        /// </summary>
        public int assists { get; set; }
        /// <summary>
        /// 杀死敌方小兵数量
        /// </summary>
        public int minions_killed { get; set; }
        /// <summary>
        /// 推掉塔的数量
        /// </summary>
        public int turrets_killed { get; set; }
        /// <summary>
        /// These damage, spree, multi-kill, ward and monster totals are plain ints, with no unit or
        /// range set by this class.
        /// </summary>
        public int total_damage_dealt { get; set; }
        public int total_damage_taken { get; set; }
        public int largest_killing_spree { get; set; }
        public int largest_multi_kill { get; set; }
        public int ward_killed { get; set; }
        public int ward_placed { get; set; }
        public int neutral_minions_killed { get; set; }
        public int super_monster_killed { get; set; }
    }
    /// <summary>
    /// Report of one battle. Team totals are stored as pairs of One/Two or Team100/Team200 fields
    /// for the two sides, followed by match metadata and then the Gamer_Records list of player
    /// rows.
    /// </summary>
    public class MyRaceReportDetailsInfo {
        /// <summary>
        /// 我的队伍id
        /// </summary>
        public int MyTeamId { get; set; }
        /// <summary>
        /// 当前战报玩家是否胜利
        /// </summary>
        public bool MyTeamFightResult { get; set; }

        /// <summary>
        /// 队伍100消费金钱
        /// </summary>
        public int OneGoldSpent { get; set; }
        /// <summary>
        /// 队伍200消费金钱
        /// </summary>
        public int TwoGoldSpent { get; set; }

        /// <summary>
        /// 队伍100杀人数
        /// </summary>
        public int OneKill { get; set; }
        /// <summary>
        /// 队伍200杀人数
        /// </summary>
        public int TwoKill { get; set; }
        /// <summary>
        /// 队伍1杀死大龙数量
        /// </summary>
        public int Team100_Killed_Baron_Num { get; set; }
        /// <summary>
        /// 队伍2杀死大龙数量
        /// </summary>
        public int Team200_Killed_Baron_Num { get; set; }
        /// <summary>
        /// 队伍1杀死小龙数量
        /// </summary>
        public int Team100_Killed_Dragon_Num { get; set; }
        /// <summary>
        /// 队伍2杀死小龙数量
        /// </summary>
        public int Team200_Killed_Dragon_Num { get; set; }
        /// <summary>
        /// 比赛id
        /// </summary>
        public long Game_Id { get; set; }
        /// <summary>
        /// 战斗场次开始时间
        /// </summary>
        public string Start_Time { get; set; }
        /// <summary>
        /// 战斗场次结束时间
        /// </summary>
        public string Stop_Time { get; set; }
        /// <summary>
        /// 总时长
        /// </summary>
        public int Duration { get; set; }
        /// <summary>
        /// 总时长(分钟)
        /// </summary>
        public int DurationMinutes { get; set; }
        /// <summary>
        /// 战斗地图 1召唤师峡谷 2全英雄峡谷
        /// </summary>
        public int BattleMap { get; set; }
        /// <summary>
        /// 玩家数量
        /// </summary>
        public int Gamer_Num { get; set; }
        /// <summary>
        /// 比赛类型编号
        /// </summary>
        public int Game_Type { get; set; }
        /// <summary>
        /// 比赛类型名称
        /// </summary>
        public string RaceTypeName { get; set; }
        /// <summary>
        /// 比赛模式 单人，双人
        /// </summary>
        public int Game_Mode { get; set; }

        /// <summary>
        /// 玩家战斗结果信息
        /// </summary>
        public List<MyRacePlayerReportDetailsInfo> Gamer_Records { get; set; }


    }
    /// <summary>
    /// One round of a stage, listed in MyRaceStageInfo.MessageList. Date and ProcessTime are
    /// strings, and the kill totals and win flag are stored directly rather than computed from the
    /// two player lists.
    /// </summary>
    public class MyRaceRoundInfo
    {
        /// <summary>
        /// 赛程id
        /// </summary>
        public long TurnId { get; set; }
        /// <summary>
        /// 战斗id
        /// </summary>
        public long BattleId { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// 我方战队击杀总人数
        /// </summary>
        public int MyTeamKilled { get; set; }
        /// <summary>
        /// 对方战队击杀总人数
        /// </summary>
        public int OtherTeamKilled { get; set; }
        /// <summary>
        /// 战斗时长
        /// </summary>
        public string ProcessTime { get; set; }
        /// <summary>
        /// 战斗是否胜利（false 失败）
        /// </summary>
        public bool MyTeamIsWin { get; set; }
        /// <summary>
        /// 我的队伍玩家列表
        /// </summary>
        public List<MyRaceTeamInfo> MyTeamInfoList { get; set; }
        /// <summary>
        /// 其他队伍玩家列表
        /// </summary>
        public List<MyRaceTeamInfo> OtherTeamInfoList { get; set; }
    }
    /// <summary>
    /// Player entry on either side of a round; AvatarId and the Avatar string are separate fields,
    /// as in several other classes here.
    /// </summary>
    public class MyRaceTeamInfo
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 游戏昵称
        /// </summary>
        public string GameName { get; set; }
        /// <summary>
        /// 头像地址
        /// </summary>
        public int AvatarId { get; set; }
        /// <summary>
        /// QQ头像
        /// </summary>
        public string Avatar { get; set; }
        /// <summary>
        /// 英雄名称
        /// </summary>
        public string HeroName { get; set; }
        /// <summary>
        /// 英雄头像
        /// </summary>
        public string HeroAvatar { get; set; }
    }

    /// <summary>
    /// One entry in the user's schedule. MyTeamIsWin is an int here but a bool in MyRaceRoundInfo,
    /// so moving a result between the two needs an explicit mapping.
    /// </summary>
    public class MyRaceScheduleInfo
    {
        public long MatchId { get; set; }

        public int GameId { get; set; }
        /// <summary>
        /// 赛事名称
        /// </summary>
        public string MatchName { get; set; }
        /// <summary>
        /// 赛事日程
        /// </summary>
        public string MatchSchedule { get; set; }
        /// <summary>
        /// 赛事时间
        /// </summary>
        public string BeginDate { get; set; }
        /// <summary>
        /// 赛事状态,1进行中,0结束
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 赛事赛程Id
        /// </summary>
        public long AgendaId { get; set; }
        /// <summary>
        /// 赛事阶段
        /// </summary>
        public string MatchStage { get; set; }
        /// <summary>
        /// 参赛战队获胜
        /// </summary>
        public int MyTeamIsWin { get; set; }
        /// <summary>
        /// 参赛战队A
        /// </summary>
        public RoundTeamInfo JoinMatchTeamA { get; set; }
        /// <summary>
        /// 参赛战队B
        /// </summary>
        public RoundTeamInfo JoinMatchTeamB { get; set; }
    }

    /// <summary>
    /// Stage view for one pairing: team names and logos, a rank string, and the rounds played in
    /// MessageList.
    /// </summary>
    public class MyRaceStageInfo
    {
        /// <summary>
        /// 赛事名称
        /// </summary>
        public string MatchName { get; set; }
        /// <summary>
        /// 我的队伍名称
        /// </summary>
        public string MyTeamName { get; set; }
        /// <summary>
        /// 队标
        /// </summary>
        public string MyTeamLogo { get; set; }
        /// <summary>
        /// 其他队伍名称
        /// </summary>
        public string OtherTeamName { get; set; }
        /// <summary>
        /// 其他队标
        /// </summary>
        public string OtherTeamLogo { get; set; }
        /// <summary>
        /// 战力积分
        /// </summary>
        public string RiseInRank { get; set; }
        /// <summary>
        /// 赛程列表明细
        /// </summary>
        public List<MyRaceRoundInfo> MessageList { get; set; }
    }

    /// <summary>
    /// Choice lists for the race-creation form. Every field is a string, while CreateRaceReq
    /// carries the chosen values as int, byte or double, so a choice has to be parsed before it
    /// goes into a create request.
    /// </summary>
    public class RaceConfigs
    {
        /// <summary>
        /// 聚财宝额度
        /// 0:666钻石，1:38888钻石，2:198888钻石，3:承包
        /// </summary>
        public string WealthSet { get; set; }
        /// <summary>
        /// MatchModel and ContestType are strings here but int and byte in CreateRaceReq.
        /// </summary>
        public string MatchModel { get; set; }
        public string ContestType { get; set; }
        /// <summary>
        /// 钻石分配
        /// NONE:无，COMMNON:100%首差均分，SIXTY:60%冠亚季均分40%，FIFTYSIXTY:50%亚军50%季军
        /// </summary>
        public string AllotWealthSet { get; set; }
        /// <summary>
        /// EnrollType and BoCount are strings here but ints in CreateRaceReq.
        /// </summary>
        public string EnrollType { get; set; }
        public string BoCount { get; set; }
        /// <summary>
        /// EnrollTeam1 and EnrollTeam2 are two separate strings, while CreateRaceReq has one int
        /// EnrollTeamCount.
        /// </summary>
        public string  EnrollTeam1 { get; set; }
        public string  EnrollTeam2 { get; set; }
        /// <summary>
        /// 报名费类型：ALLNONE:无,WINFREE=:该队获胜免费,ALLFREE:全免费
        /// </summary>
        public string EnrollFeeType { get; set; }
        /// <summary>
        /// 轮次间隔时间（1:小时[1-5],2:分钟[30,60,90,120,150,180]）
        /// </summary>
        public string JuIntervalTime { get; set; }
    }

    /// <summary>
    /// One flat row of a race bracket. It mixes the diagram links, one team with its score and
    /// result, the stage timing from the agenda, and display fields such as TeamName and LogoPath.
    /// Rows come as a list in RaceDetailsResp.MatchDiagramList.
    /// </summary>
    public class RaceDetails
    {
        /// <summary>
        /// 关联所用id
        /// </summary>
        public int DiagramId { get; set; }
        /// <summary>
        /// ParentId is an int like DiagramId; rows link to each other only through these numbers,
        /// with no nested list of children.
        /// </summary>
        public int ParentId { get; set; }
        public int TeamId { get; set; }
        public int TeamScore { get; set; }
        public byte Result { get; set; }
        public int Sort { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// MatchId is an int in this row but long in RaceDetailsReq, so comparing a row with the
        /// requested id widens the int to long.
        /// </summary>
        public int MatchId { get; set; }
        public string MatchName { get; set; }
        public string MatchStage { get; set; }
        public int BoCount { get; set; }
        /// <summary>
        /// BeginTime is a string here, while MatchAgendaEntity.BeginTime is a long.
        /// </summary>
        public string BeginTime { get; set; }
        public int IntervalType { get; set; }
        public int IntervalTime { get; set; }
        public string CreateTime { get; set; }
        public string UpdateTime { get; set; }
        /// <summary>
        /// 队伍名称
        /// </summary>
        public string TeamName { get; set; }
        public string LogoPath { get; set; }
        public bool IsPromotion { get; set; }
        public string RaceTime { get; set; }
    }

    /// <summary>
    /// Per-stage timing listed in RaceDetailsResp.IntervalTimeList. It has the fields of
    /// MatchAgendaEntity except BoCount, but BeginTime is a string here instead of a long.
    /// </summary>
    public class RaceTimes
    {
        public string MatchStage { get; set; }
        public string BeginTime { get; set; }
        /// <summary>
        /// 轮次间隔时间类型
        /// </summary>
        public int IntervalType { get; set; }
        public int IntervalTime { get; set; }
    }

    public class RaceDetailsReq : IMessage
    {
        /// <summary>
        /// Match Id
        /// </summary>
        public long MatchId { get; set; }
    }


    public class RaceDetailsResp : IMessage
    {
        /// <summary>
        /// Stage timings and bracket rows are independent lists; nothing here joins them, though
        /// both carry a MatchStage string.
        /// </summary>
        public List<RaceTimes> IntervalTimeList { get; set; }
        public List<RaceDetails> MatchDiagramList { get; set; }
    }

    /// <summary>
    /// Rule summary of one race, with game, prize, enrollment and format data and a RoundList of
    /// stage start times.
    /// </summary>
    public class RaceDetailsRule
    {
        public long MatchId { get; set; }
        public string MatchName { get; set; }
        /// <summary>
        /// 游戏名称
        /// </summary>
        public string GameName { get; set; }
        /// <summary>
        /// 游戏Id
        /// </summary>
        public long GameId { get; set; }
        /// <summary>
        /// 聚宝钻石数量
        /// </summary>
        public double WealthNumber { get; set; }
        /// <summary>
        /// 报名开始时间day day:hour:minutes
        /// </summary>
        public string EnrollBeginTime { get; set; }
        /// <summary>
        /// 报名队伍个数
        /// </summary>
        public int EnrollTeamCount { get; set; }
        /// <summary>
        /// ChampionBonus is a double, the same type as WealthNumber.
        /// </summary>
        public double ChampionBonus { get; set; }
        public string Logo { get; set; }
        /// <summary>
        /// 赛事背景图
        /// </summary>
        public string BackGroundImage { get; set; }
        /// <summary>
        /// 是否有赛事密码
        /// </summary>
        public string IsMatchPwd { get; set; }
        /// <summary>
        /// 0 开启 1结束
        /// </summary>
        public int EnrollStatus { get; set; }
        public int BoCount { get; set; }

        /// <summary>
        /// 赛事轮次列表
        /// </summary>
        public List<RaceRoundInfo> RoundList { get; set; }
    }

    public class RaceRoundInfo
    {
        /// <summary>
        /// 赛事开始时间
        /// </summary>
        public string BeginTime { get; set; }
        /// <summary>
        /// 赛事阶段
        /// </summary>
        public string MatchStage { get; set; }
    }


    /// <summary>
    /// Has the same single MatchId field as RaceDetailsReq and ViewRegistrationReq, yet is a
    /// distinct type.
    /// </summary>
    public class RaceDetailsRuleReq : IMessage
    {
        /// <summary>
        /// Match Id
        /// </summary>
        public long MatchId { get; set; }
    }
    public class RaceDetailsRuleResp : IMessage
    {
        public RaceDetailsRule ClientMatchRule { get; set; }
    }

    /// <summary>
    /// Each filter choice is a string here, while GetWholeRaceReq sends the chosen filters as ints.
    /// </summary>
    public class RaceFilterBox
    {
        /// <summary>
        /// 需要赛事密码 0不必须 1,必须
        /// </summary>
        public string ExistPwd { get; set; }
        /// <summary>
        /// 钻石范围：0:666钻石，1:38888钻石，2:198888钻石，3:承包
        /// </summary>
        public string BonusRange { get; set; }
        /// <summary>
        /// 参赛队伍数量 0:4支队伍，1:8支队伍，2:32支队伍，3:64支队伍
        /// </summary>
        public string JoinUserCount { get; set; }
        /// <summary>
        /// 赛事状态：0:未开,1:已结束
        /// </summary>
        public string Status { get; set; }
    }
    public class RaceFilterBoxResp : IMessage
    {
        public RaceFilterBox MatchFilterBox { get; set; }
        /// <summary>
        /// Regions reuse BaseGameArea, the same type as GetRaceConfigsResp.AreaInfos.
        /// </summary>
        public List<BaseGameArea> RegionList { get; set; }
    }

    /// <summary>
    /// Full race record shared by GetHotRaceResp.matchResults, RaceManageResp.MatchResults and
    /// RacePageInfo.Result.
    /// </summary>
    public class RaceInfo
    {
        public long Id { get; set; }
        /// <summary>
        /// GameId is an int here, while CreateRaceReq.GameId and CreateRaceReq.AreaId are long.
        /// </summary>
        public int GameId { get; set; }
        /// <summary>
        /// 战斗区域
        /// </summary>
        public int AreaId { get; set; }
        /// <summary>
        /// Stored next to AreaId, duplicating the name text that BaseGameArea also holds.
        /// </summary>
        public string AreaName { get; set; }
        public long CreateMatchUserId { get; set; }
        /// <summary>
        /// 创建赛事人名称
        /// </summary>
        public string CreateMatchUserName { get; set; }
        /// <summary>
        /// 赛事模式
        /// </summary>
        public int MatchModel { get; set; }
        /// <summary>
        /// 赛事名称
        /// </summary>
        public string MatchName { get; set; }
        /// <summary>
        /// 赛事密码
        /// </summary>
        public string MatchPwd { get; set; }

        /// <summary>
        /// A string flag kept beside MatchPwd, like RaceDetailsRule.IsMatchPwd.
        /// </summary>
        public string IsMatchPwd { get; set; }
        /// <summary>
        /// 钻石分配0无1:100%首差均分，2:60%冠亚季均分40%，3:50%亚军50%季军
        /// </summary>
        public int WealthNumberType { get; set; }
        /// <summary>
        /// 聚宝钻石数量
        /// </summary>
        public double WealthNumber { get; set; }
        /// <summary>
        /// 队标logo url
        /// </summary>
        public string Logo { get; set; }
        /// <summary>
        /// 赛事小图
        /// </summary>
        public string SmailImage { get; set; }
        /// <summary>
        /// 赛事大图
        /// </summary>
        public string LargeImage { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 规则
        /// </summary>
        public string Rule { get; set; }
        /// <summary>
        /// 0 非热门 1 热门赛事
        /// </summary>
        public int IsHot { get; set; }
        /// <summary>
        /// 赛事状态0-进行中1-尚未开始2-结束 ，>=0 小于0查询所有赛事
        /// </summary>
        public int MatchStatus { get; set; }
        /// <summary>
        /// 赛事开始时间
        /// </summary>
        public string MatchBeginTime { get; set; }
        public string MatchEndTime { get; set; }
        public string EnrollBeginTime { get; set; }
        public string EnrollEndTime { get; set; }
        /// <summary>
        /// 赛事类型
        /// </summary>
        public string EnrollType { get; set; }
        /// <summary>
        /// 报名状态EnrollStatus 0开启报名1截至报名2结束报名
        /// </summary>
        public int EnrollStatus { get; set; }
        /// <summary>
        /// 已经报名队伍个数
        /// </summary>
        public int EnrollCount { get; set; }
        /// <summary>
        /// 报名队伍数量
        /// </summary>
        public string EnrollTeamCount { get; set; }
        /// <summary>
        /// 赛事红包信息
        /// </summary>
        public BonusInfo BonusInfo { get; set; }
        /// <summary>
        /// 报名提交费用
        /// </summary>
        public double EnrollFee { get; set; }
        /// <summary>
        /// 多轮赛的赛制
        /// </summary>
        public int MatchMinCount { get; set; }
        public int MatchMaxCount { get; set; }
        /// <summary>
        /// IsValid is an int, not a bool.
        /// </summary>
        public int IsValid { get; set; }
        /// <summary>
        /// 当前轮次
        /// </summary>
        public int BoCount { get; set; }
        /// <summary>
        /// 系统时间
        /// </summary>
        public string SysTime { get; set; }
        /// <summary>
        /// 轮次开始时间
        /// </summary>
        public string RoundBeginTime { get; set; }
        /// <summary>
        /// CreateTime and UpdateTime are strings here, while UserReadyResp.CreateTime and
        /// RefereeReceiveInfo.CreateTime are longs.
        /// </summary>
        public string CreateTime { get; set; }
        public string UpdateTime { get; set; }

        /// <summary>
        /// 0为普通用户创建的赛事，1我们这创建的赛事(官方赛事)
        /// </summary>
        public byte ContestType { get; set; }
    }

    /// <summary>
    /// 人我发布的赛事
    /// </summary>
    public class RaceManageReq : IMessage
    {
        /// <summary>
        /// The only field; RaceManageResp returns a plain list of RaceInfo with no paging fields.
        /// </summary>
        public long UserId { get; set; }
    }
    public class RaceManageResp : IMessage
    {
        public List<RaceInfo> MatchResults { get; set; }
    }
    /// <summary>
    /// One page of races: Offset and Limit describe the page and Total the full count. Nothing here
    /// checks that Result holds at most Limit entries or that Total is at least its length.
    /// </summary>
    public class RacePageInfo
    {
        public int Offset { get; set; }
        public int Total { get; set; }
        public int Limit { get; set; }
        public List<RaceInfo> Result { get; set; }
    }

    /// <summary>
    /// Pairs a match id with the password text for that match.
    /// </summary>
    public class RaceRegisterPwdReq : IMessage
    {
        public long MatchId { get; set; }
        public string MatchPwd { get; set; }
    }

    /// <summary>
    /// CreateUser is a user name string, not an id, unlike the long UserId used by most requests
    /// here.
    /// </summary>
    public class RaceRegisterReq : IMessage {
        public long MatchId { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string CreateUser { get; set; }
    }


    public class RaceRegisterResp : IMessage {
        /// <summary>
        /// Fee as a double, the same type as SubmitRaceRegisterReq.ApplyFee.
        /// </summary>
        public double ApplyFee { get; set; }
        public List<TeamPlayerInfo> SelectByCreateName { get; set; }
    }

    /// <summary>
    /// Individual registrant listed by ViewIndividualRegistrationResp, with leader QQ and phone as
    /// strings.
    /// </summary>
    public class RegisterPlayerInfo
    {
        public string UserName { get; set; }
        public int AvatarId { get; set; }
        public int Level { get; set; }
        public string TeamLeaderQq { get; set; }
        public string TeamLeaderPhone { get; set; }
    }

    /// <summary>
    /// Team side of a schedule entry, used twice in MyRaceScheduleInfo as JoinMatchTeamA and
    /// JoinMatchTeamB.
    /// </summary>
    public class RoundTeamInfo
    {
        /// <summary>
        /// 队伍Id
        /// </summary>
        public long TeamId { get; set; }
        /// <summary>
        /// 队伍名
        /// </summary>
        public string TeamName { get; set; }
        /// <summary>
        /// 队伍得分
        /// </summary>
        public int TeamScore { get; set; }

        /// <summary>
        /// The Avatar string and AvatarId int sit side by side, as in MyRaceTeamInfo.
        /// </summary>
        public string Avatar { get; set; }
        public int AvatarId { get; set; }
    }

    /// <summary>
    /// Submits an individual entry with leader contacts and the fee; PlayIds here is a single long.
    /// </summary>
    public class SubmitIndividualRegisterReq : IMessage {
        public long UserId { get; set; }
        public long PlayIds { get; set; }
        public long MatchId { get; set; }
        public string TeamLeaderQq { get; set; }
        public string TeamLeaderPhone { get; set; }
        public double ApplyFee { get; set; }
    }

    public class SubmitRaceRegisterReq : IMessage {
        public long UserId { get; set; }
        public long TeamId { get; set; }
        /// <summary>
        /// Player ids as one string, unlike the single long PlayIds of SubmitIndividualRegisterReq;
        /// no format for the string is set here.
        /// </summary>
        public string PlayIds { get; set; }
        public long MatchId { get; set; }
        public string TeamLeaderQq { get; set; }
        public string TeamLeaderPhone { get; set; }
        public double ApplyFee { get; set; }
    }

    /// <summary>
    /// Registered team listed in ViewRegistrationResp.TeamInfoList, with its players in
    /// UserInfoList.
    /// </summary>
    public class RegisterTeamInfo
    {
        public long TeamId { get; set; }
        public string TeamName { get; set; }
        public string TeamLeaderQq { get; set; }
        public string TeamLeaderPhone { get; set; }
        public List<TeamPlayerInfo> UserInfoList { get; set; }
    }

    /// <summary>
    /// Player card with user name, game name, a separate Name, avatar id and string, and a team id.
    /// </summary>
    public class TeamPlayerInfo
    {
        public long Id { get; set; }
        public string UserName { get; set; }
        public string GameName { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public int AvatarId { get; set; }
        public string Avatars { get; set; }
        public long TeamId { get; set; }
        public string Name { get; set; }
    }

    public class UserInfo
    {
        public long Id { get; set; }
        public string UserName { get; set; }
        public int AvatarId { get; set; }

    }

    public class ViewIndividualRegistrationResp : IMessage
    {
        /// <summary>
        /// Individual registrations, under the property name HearthStoneApplyList.
        /// </summary>
        public List<RegisterPlayerInfo> HearthStoneApplyList { get; set; }
    }
    public class ViewRegistrationReq : IMessage
    {
        public long MatchId { get; set; }
    }
    public class ViewRegistrationResp : IMessage {
        public List<RegisterTeamInfo> TeamInfoList { get; set; }
    }
}
