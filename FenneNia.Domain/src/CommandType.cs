namespace FenneNia.Domain
{
    public class CommandType
    {
        /// <summary>
        /// 心跳
        /// </summary>
        public const int HeartBeatCmdId = 0x2;
        /// <summary>
        /// 登录
        /// </summary>
        public const int LoginCmdId = 0x0;
        /// <summary>
        /// 获取兑换比例
        /// </summary>
        public const int GetConvertRatio = 0x6F;
        /// <summary>
        /// 兑换金额
        /// </summary>
        public const int ConvertRatio = 0x70;
        /// <summary>
        /// 切换电视收看地址
        /// </summary>
        public const int ChangeTvAddress = 0x74;

        #region 联系人

        /// <summary>
        /// 获取联系人列表
        /// </summary>
        public const int GetBuddyListCmdId = 0x6;
        /// <summary>
        /// 删除联系人
        /// </summary>
        public const int DelBuddyCmdId = 0x5;
        /// <summary>
        /// 发送消息
        /// </summary>
        public const int SendMessageCmdId = 0x1;
        /// <summary>
        /// 添加联系人
        /// </summary>
        public const int AddBuddyCmdId = 0x4;
        /// <summary>
        /// 处理请求消息
        /// </summary>
        public const int HandleAddBuddyCmdId = 0x7;
        /// <summary>
        /// 查找好友
        /// </summary>
        public const int FindBuddyCmdId = 0x8;

        /// <summary>
        /// 查看好友在线状态和是否预定过视频聊天
        /// </summary>
        public const int GetBuddyOnlineStatus = 0x75;
        /// <summary>
        /// 获取联系人详情
        /// </summary>
        public const int GetBuddyDetailInfo = 0x7A;
        #endregion

        #region "频道"
        /// <summary>
        /// 创建频道
        /// </summary>
        public const int CreateChannelCmdId = 0x77;
        /// <summary>
        /// 玩家获取已欢语播的频道列表
        /// </summary>
        public const int GetAllChannel = 0x76;
        /// <summary>
        /// 加入频道
        /// </summary>
        public const int JoinChannel = 0x77;
        /// <summary>
        /// 退出频道
        /// </summary>
        public const int QuitChannel = 0x78;
        /// <summary>
        /// 获取频道在线人数
        /// </summary>
        public const int GetChannelNumber = 0x79;
        /// <summary>
        /// 发送频道消息
        /// </summary>
        public const int SendChannelMsg = 0x7C;

        #endregion "频道"

        #region "战队频道聊天"
        /// <summary>
        /// 发起俱乐部频道信息
        /// </summary>
        public const int SendClubChannelMsg = 138;
        /// <summary>
        /// 发起战队频道消息
        /// </summary>
        public const int SendClubTeamChannelMsg = 139;
        #endregion "战队频道聊天"
        

        #region "签到相关"

        /// <summary>
        /// 用户请求获取签到页面
        /// </summary>
        public const int GetSignPage = 132;
        /// <summary>
        /// 用户请求签到
        /// </summary>
        public const int UserSignWeek = 133;

        #endregion "签到相关"

        #region 账号相关

        /// <summary>
        /// 绑定账号
        /// </summary>
        public const int BindGameAccount = 0x9;

        public const int NewBindGameAccount = 0x5A;
        /// <summary>
        /// 获取绑定的游戏账号信息
        /// </summary>
        public const int GetGameBindInfo = 0xa;
        /// <summary>
        /// 获取服务器区域
        /// </summary>
        public const int GetRegionList = 0xb;

        /// <summary>
        /// 设置默认游戏账号
        /// </summary>
        public const int SetDefaultGameAccount = 12;

        /// <summary>
        /// 获取消费游戏币数
        /// </summary>
        public const int GetExpenseGold = 94;

        #endregion

        /// <summary>
        /// 修改状态
        /// </summary>
        public const int SetStatusCmdId = 0xD;

        #region 匹配

        /// <summary>
        /// 开始匹配
        /// </summary>
        public const int StartMatch = 0x0E;

        /// <summary>
        /// 取消匹配
        /// </summary>
        public const int CancelMatch = 0x0F;

        /// <summary>
        /// 确认状态
        /// </summary>
        public const int ConfirmReady = 0x10;

        /// <summary>
        /// 回报比赛结果
        /// </summary>
        public const int ReportGameOver = 0x11;

        /// <summary>
        /// 获取匹配模式列表
        /// </summary>
        public const int GetMatchModelList = 22;
        #endregion

        #region 战队

        /// <summary>
        /// 退出战队
        /// </summary>
        public const int ExitTeam = 0x14;

        /// <summary>
        /// 踢出战队
        /// </summary>
        public const int KickOutTeam = 0x15;

        /// <summary>
        /// 邀请加入战队
        /// </summary>
        public const int InviteJoinTeam = 0x12;

        /// <summary>
        /// 接受战队邀请
        /// </summary>
        public const int AcceptInviteJoinTeam = 0x13;
        /// <summary>
        /// 重建战队
        /// </summary>
        public const int RebuildTeamArgs = 50;
        #endregion


        /// <summary>
        /// 解绑游戏账号
        /// </summary>
        public const int UnBindGameAccountReq = 0x5D;

        /// <summary>
        /// 匹配成功后向游戏服务器报告对战开始
        /// </summary>
        public const int ReportGameStart = 0x5B;

        /// <summary>
        /// 匹配成功后向游戏服务器报告战绩
        /// </summary>
        public const int ReportBattleResult = 0x5C;

        #region 房间

        /// <summary>
        /// 创建房间
        /// </summary>
        public const int CreateRoom = 0x64;

        /// <summary>
        /// 加入房间
        /// </summary>
        public const int JoinRoom = 0x65;

        /// <summary>
        /// 邀请加入房间 
        /// </summary>
        public const int InviteJoinRoom = 0x66;

        /// <summary>
        /// 接收加入房间 
        /// </summary>
        public const int AcceptInviteJoinRoom = 0x67;

        /// <summary>
        /// 离开房间 
        /// </summary>
        public const int ExitRoom = 0x68;

        /// <summary>
        /// 踢出房间 
        /// </summary>
        public const int KickoutRoom = 0x69;

        /// <summary>
        /// 准备 
        /// </summary>
        public const int ReadyRoom = 0x6A;

        /// <summary>
        /// 开始战队匹配 
        /// </summary>
        public const int StartRoomMatch = 0x6B;

        /// <summary>
        /// 加入房间战队 
        /// </summary>
        public const int JoinRoomTeam = 0x6C;

        /// <summary>
        /// 发送房间聊天信息 
        /// </summary>
        public const int SendRoomMsg = 0x6D;

        /// <summary>
        /// 房间配置 
        /// </summary>
        public const int SetRoomOptions = 0x6E;

        #endregion "房间"

        #region 裁判接单

        /// <summary>
        /// 设置裁判配置信息
        /// </summary>
        public const int SetRefereeConfigCmdId = 43;
        /// <summary>
        /// 获取裁判配置
        /// </summary>
        public const int GetRefereeConfigCmdId = 44;
        /// <summary>
        /// 获取裁判接单信息
        /// </summary>
        public const int GetRefereeOrdersCmdId = 46;
        /// <summary>
        /// 获取比赛订单
        /// </summary>
        public const int GetMatchOrdersCmdId = 45;
        ///<summary>
        ///接任务
        /// </summary>
        public const int TakeoverOrderCmdId = 47;
        /// <summary>
        /// 救场完成
        /// </summary>
        public const int TakeoverCompletedCmdId = 48;
        /// <summary>
        /// 任务中请求发消息
        /// </summary>
        public const int RefereeSendMessageCmdId = 49;

        #endregion

        #region 主播
        /// <summary>
        /// 获取打赏配置
        /// </summary>
        public const int GetRewardConfigsCmdId = 113;
        /// <summary>
        /// 主播打赏玩家
        /// </summary>
        public const int RewardCmdId = 0x72;
        /// <summary>
        /// 主播打赏玩家
        /// </summary>
        public const int AnchorRewardCmdId = 135;
        /// <summary>
        /// 获取主播信息
        /// </summary>
        public const int GetCompereInfoCmdId = 204;

        #endregion

        #region 裁判的点播

        /// <summary>
        /// 获取可点播的订单列表
        /// </summary>
        public const int GetReceptionOrdersCmdId = 45;
        /// <summary>
        /// 发起点播
        /// </summary>
        public const int ReleaseReceptionCmdId = 200;
        /// <summary>
        /// 取消一个点播请求
        /// </summary>
        public const int UserCancelReceptionCmdId = 203;
        /// <summary>
        /// 接单
        /// </summary>
        public const int RefereeManagerOrderCmdId = 201;

        #endregion

        #region 裁判直播
        /// <summary>
        /// 获取主播频道 配置文件的频道信息和在线人数
        /// </summary>
        public const int GetAnchorChannel = 125;
        /// <summary>
        /// 加入主播频道
        /// </summary>
        public const int JoinAnchorChannel = 126;
        /// <summary>
        /// 退出主播频道
        /// </summary>
        public const int QuitAnchorChannel = 127;
        /// <summary>
        /// 发送主播聊天消息
        /// </summary>
        public const int SendAnchorMsg = 128;
        /// <summary>
        /// 查看主播频道在线人数
        /// </summary>
        public const int GetAnchorChannelNumber = 129;
        /// <summary>
        /// 解散主播频道
        /// </summary>
        public const int DissolveAnchorChannel = 131;
        /// <summary>
        /// 主播直播状态
        /// </summary>
        public const int SetRefereeLiveStatus = 202;
        
        #endregion

        #region HS5v5数据

        /// <summary>
        /// 向游戏服务器发送对战结果
        /// </summary>
        public const int HsPostGameResultCmdId = 69;
        /// <summary>
        /// 向游戏服务器发送取消对战结果
        /// </summary>
        public const int HsCancelGameReqCmdId = 115;

        #endregion

        #region 查看游戏信息

        /// <summary>
        /// 查询玩家基本信息
        /// </summary>
        public const int SearchUserInfoCmdId = 301;
        /// <summary>
        /// 玩家战绩信息
        /// </summary>
        public const int GetUserRecordCmdId = 303;

        /// <summary>
        /// 获取玩家的俱乐部简易信息
        /// </summary>
        public const int GetClubByUerId = 24;

        /// <summary>
        /// 获取俱乐部成员
        /// </summary>
        public const int GetClubMemberByUerId = 25;

        /// <summary>
        /// 获取俱乐部限制，与俱乐部等级匹配
        /// </summary>
        public const int GetClubLimit = 26;

        /// <summary>
        /// 查找俱乐部通过名字
        /// </summary>
        public const int GetClubByName = 27;
        /// <summary>
        /// 修改战队超时
        /// </summary>
        public const int ElevateNumber = 61;
        /// <summary>
        /// 申请加入俱乐部
        /// </summary>
        public const int ApplyClub = 28;

        /// <summary>
        /// 检测俱乐部名字
        /// </summary>
        public const int CheckClubName = 29;

        /// <summary>
        /// 获取俱乐部徽章
        /// </summary>
        public const int GetBadge = 30;

        /// <summary>
        /// 创建俱乐部
        /// </summary>
        public const int CreateClub = 31;

        /// <summary>
        /// 获取俱乐部职务
        /// </summary>
        public const int GetClubJob = 32;

        /// <summary>
        /// 将俱乐部成员踢出
        /// </summary>
        public const int KickClubMember = 33;

        /// <summary>
        /// 转让俱乐部管理员通知
        /// </summary>
        public const int TransferClub = 34;

        /// <summary>
        /// 获取加入俱乐部申请列表
        /// </summary>
        public const int GetApplyList = 35;

        /// <summary>
        /// 设置俱乐部员工职位
        /// </summary>
        public const int SetClubMemberJob = 36;

        /// <summary>
        /// 管理申请加入俱乐部
        /// </summary>
        public const int ManageApplyClub = 37;

        /// <summary>
        /// 发起邀请加入俱乐部
        /// </summary>
        public const int InviteClubMember = 38;

        /// <summary>
        /// 编辑俱乐部公告
        /// </summary>
        public const int EditClubAnnouncement = 40;

        /// <summary>
        /// 游戏管理邀请指定玩家进入俱乐部
        /// </summary>
        public const int ManageInviteMember = 41;

        /// <summary>
        /// 退出俱乐部
        /// </summary>
        public const int QuitClub = 42;
        /// <summary>
        /// 获取俱乐部每个等级的权限
        /// </summary>
        public const int GetClubLevelPrivilege = 136;
        /// <summary>
        /// 拉取俱乐部等级规则
        /// </summary>
        public const int GetClubLevelPrivilegeImage = 137;

        #endregion

        /// <summary>
        /// 获取游戏配置，目前只查看战队信息，设置管理职位
        /// </summary>
        public const int GetGameCmdId = 51;

        #region 战队

        /// <summary>
        /// 获取俱乐部战队信息
        /// </summary>
        public const int GetClubTeamInfo = 52;
        /// <summary>
        /// 查看玩家是否有可参加战队
        /// </summary>
        public const int GetTeamByUserId = 53;
        /// <summary>
        /// 查看当前游戏战队的个数和上限
        /// </summary>
        public const int GetCountTeamNumber = 54;
        /// <summary>
        /// 创建战队
        /// </summary>
        public const int CreateTeam = 55;
        /// <summary>
        /// 申请加入战队
        /// </summary>
        public const int ApplyTeam = 56;
        /// <summary>
        ///  解散战队
        /// </summary>
        public const int DissolveTeam = 62;
        /// <summary>
        /// 管理战队成员
        /// </summary>
        public const int ManageJoinTeam = 57;

        /// <summary>
        /// 查看申请加入战队信息
        /// </summary>
        public const int GetTeamMember = 58;

        /// <summary>
        /// 获取可以邀请队员列表
        /// </summary>
        public const int GetClubFriend = 59;

        /// <summary>
        /// 获取可以管理的战队
        /// </summary>
        public const int GetManageTeam = 65;
        /// <summary>
        /// 管理战队申请者
        /// </summary>
        public const int ManageTeamMember = 60;

        /// <summary>
        /// 将战队成员踢出
        /// </summary>
        public const int KickTeamMember = 63;

        /// <summary>
        /// 邀请加入战队
        /// </summary>
        public const int InviteTeamMember = 64;

        /// <summary>
        /// 退出战队
        /// </summary>
        public const int QuitTeam = 66;

        /// <summary>
        /// 管理战队邀请
        /// </summary>
        public const int ManageInvite = 67;

        /// <summary>
        /// 设置队长
        /// </summary>
        public const int SetCaptain = 68;

        #endregion

        /// <summary>
        /// 玩家充值信息
        /// </summary>
        public const int NotifyRecharge = 15053;

        /// <summary>
        /// 接收聊天信息
        /// </summary>
        public const int RecvChatMsgCmdId = 0x3A99;
        /// <summary>
        /// 状态修改
        /// </summary>
        public const int StatusChangedCmdId = 15002;
        /// <summary>
        /// 处理加为好友
        /// </summary>
        public const int NotifyHandleAddBuddyCmdId = 15004;
        /// <summary>
        /// 接收添加好友信息
        /// </summary>
        public const int NotifyAddBuddyCmdId = 15005;
        /// <summary>
        /// 升级
        /// </summary>
        public const int NotifyLevelChangedCmdId = 15055;
        /// <summary>
        /// 结束直播
        /// </summary>
        public const int NotifyEndLive = 15056;
        /// <summary>
        /// 删除好友
        /// </summary>
        public const int NotifyDeleteBuddyCmdId = 15010;
        /// <summary>
        /// 用户打赏成功 {Id = 15054, Category = "Notify", Name = "RewardGiftCmd", Title = ""}
        /// </summary>
        public const int RewardGiftCmdId = 15054;

        #region 匹配

        /// <summary>
        /// 匹配成功通知
        /// </summary>
        public const int NotifyMatchSuccess = 15006;

        /// <summary>
        /// 创建房间成功通知
        /// </summary>
        public const int NotifyRoomCreated = 15007;

        /// <summary>
        /// 对战完成结果通知
        /// </summary>
        public const int NotifyBattleResult = 15009;

        #endregion

        #region 战队

        /// <summary>
        /// 创建战队通知
        /// </summary>
        public const int NotifyTeamCreate = 15011;

        /// <summary>
        /// 加入战队通知
        /// </summary>
        public const int NotifyJoinTeam = 15012;

        /// <summary>
        /// 踢出战队通知
        /// </summary>
        public const int NotifyKickOutTeam = 15013;

        /// <summary>
        /// 离开战队通知
        /// </summary>
        public const int NotifyExitTeam = 15014;

        /// <summary>
        /// 战队解散通知
        /// </summary>
        public const int NotifyTeamDestroy = 15015;

        #endregion

        public const int InviteJoinTeamMsg = 15016;

        #region 匹配

        /// <summary>
        /// 开始对战
        /// </summary>
        public const int NotifyMatchStart = 15017;

        /// <summary>
        /// 被其他玩家取消准备
        /// </summary>
        public const int NotifyMatchCancel = 15018;
        /// <summary>
        /// 开始匹配成功后确认
        /// </summary>
        public const int NotifyUsersAllConfirm = 15021;
        /// <summary>
        /// 裁判接收任务成功
        /// </summary>
        public const int NotifyRefereeReceiveSuccess = 15023;
        /// <summary>
        /// 裁判完成任务
        /// </summary>
        public const int NotifyRefereeOrderCmdId = 15057;
        /// <summary>
        /// 撤销任务
        /// </summary>
        public const int NotifyCancelReceptionCmdId = 15058;
        /// <summary>
        /// 系统公告
        /// </summary>
        public const int NotifyAnnouncementCmdId = 17001;
        /// <summary>
        /// 裁判完成任务
        /// </summary>
        public const int NotifyRefereeCompleteTask = 15026;

        #endregion

        /// <summary>
        /// 通知玩家房间创建成功
        /// </summary>
        public const int MatchRoomCreate = 15029;
        /// <summary>
        /// 玩家加入战队
        /// </summary>
        public const int JoinTeam = 15030;
        /// <summary>
        /// 解散房间
        /// </summary>
        public const int DestroyRoom = 15031;
        /// <summary>
        /// 玩家准备
        /// </summary>
        public const int UserReady = 15032;
        /// <summary>
        /// 下注变更
        /// </summary>
        public const int BetInfoChange = 15028;
        /// <summary>
        /// 比赛确认
        /// </summary>
        public const int MatchConfirm = 15008;

        #region 俱乐部和战队邀请

        /// <summary>
        /// 邀请加入俱乐部
        /// </summary>
        public const int NotifyInviteClub = 15019;
        /// <summary>
        /// 加入俱乐部通知
        /// </summary>
        public const int NotifyJoinClub = 15020;
        /// <summary>
        /// 俱乐部管理职位变更
        /// </summary>
        public const int NotifyModifyClubMember = 15022;
        /// <summary>
        /// 公告
        /// </summary>
        public const int NotifyEditNotice = 15024;
        /// <summary>
        /// 有人申请加入俱乐部 消息
        /// </summary>
        public const int NotifAypplyClub = 15025;
        /// <summary>
        /// 邀请加入战队通知
        /// </summary>
        public const int NotifyJoinClubTeam = 15027;

        #endregion

        #region 战队赛+个人赛

        /// <summary>
        /// 战队单个
        /// </summary>
        public const int GetHotRaceCmdId = 70;
        /// <summary>
        /// 获取赛事配置
        /// </summary>
        public const int GetRaceConfigs = 78;

        /// <summary>
        /// 创建战队赛
        /// </summary>
        public const int GetCreateRaceCmdId = 72;

        /// <summary>
        /// 战队赛详情
        /// </summary>
        public const int GetRaceDetails = 74;

        /// <summary>
        /// 全部
        /// </summary>
        public const int GetMatchAllCmdId = 71;

        /// <summary>
        /// 战队赛报名
        /// </summary>
        public const int RaceRegisterPwdCmdId = 76;
        /// <summary>
        /// 确认战队报名
        /// </summary>
        public const int SubmitRaceRegisterCmdId = 80;
        /// <summary>
        /// 确认个人报名
        /// </summary>
        public const int SubmitIndividualRegisterCmdId = 89;
        /// <summary>
        /// 获取战队赛报名信息
        /// </summary>
        public const int RaceRegisterCmdId = 81;
        /// <summary>
        /// 获取个人赛报名信息
        /// </summary>
        public const int IndividualRegisterCmdId = 88;
        /// <summary>
        /// 报名
        /// </summary>
        public const int RaceFilterBoxCmdId = 300;
        /// <summary>
        /// 获取报名战队赛整体信息
        /// </summary>
        public const int GetMyWholeRaceCmdId = 83;
        /// <summary>
        /// 获取战队赛当前阶段信息
        /// </summary>
        public const int GetMyRaceStageCmdId = 84;
        /// <summary>
        /// 获取报名个人赛某届比分详情
        /// </summary>
        public const int GetMyRaceReportDetailsCmdId = 85;
        /// <summary>
        /// 获取赛事管理
        /// </summary>
        public const int GetRaceManageCmdId = 75;
        /// <summary>
        /// 获取赛事详情规则信息
        /// </summary>
        public const int GetRaceDetailsRule = 96;
        /// <summary>
        /// 查看战队赛报名信息
        /// </summary>
        public const int GetViewRegistration = 82;
        /// <summary>
        /// 个人赛报名信息
        /// </summary>
        public const int GetIndividualRegistration = 95;
        #endregion

        #region "炉石5v5"
        /// <summary>
        /// 通知玩家匹配成功
        /// </summary>
        public const int HsNotifyMatchSuccessedCmdId = 15033;
        /// <summary>
        /// 通知玩家结果
        /// </summary>
        public const int HsNotifyGameResultCmdId = 15034;
        /// <summary>
        /// 通知玩家对局结束
        /// </summary>
        public const int HsNotifyGameOverCmdId = 15035;
        /// <summary>
        /// 通知玩家对局取消
        /// </summary>
        public const int HsNotifyCancelGameCmdId = 15036;

        #endregion "炉石5v5"

        #region 战队赛和个人赛

        /// <summary>
        /// 赛事作废
        /// </summary>
        public const int NotifyRaceInvalidCmdId = 15050;
        /// <summary>
        /// 赛事作废
        /// </summary>
        public const int NotifyRaceContestCmdId = 15051;

        #endregion 战队赛和个人赛

        #region 裁判推送
        //通知玩家流水钱变更
        public const int PlayerWealthCmdId = 15052;
        #endregion

        #region 头像相关
        public const int ChangePlayerAvatarCmdId = 86;
        #endregion

        #region 我的页面
        /// <summary>
        /// 发送主播邀请被推送
        /// </summary>
        public const int AcceptPlayerInviteCmdId = 87;
        /// <summary>
        /// 裁判接单接单开关
        /// </summary>
        public const int ReceptionStatusCmdId = 97;
        #endregion

    }
}
