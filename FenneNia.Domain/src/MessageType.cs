/*
 * Defines the string keys that tag in-app messages: system notices, navigation and view switches,
 * buddy and chat events, and notifications for matches, teams, clubs, races and the Hs group. Each
 * member is a public const string, and senders and receivers compare against its value, not the
 * member name.
 */
namespace FenneNia.Domain
{
    /// <summary>
    /// Being const, each value is copied into every assembly that uses it at compile time, so
    /// changing one needs those assemblies rebuilt or the two sides disagree. All values here are
    /// distinct; keep them so when adding a key, or two events would be confused.
    /// </summary>
    public sealed class MessageType
    {
        public const string SysMessageCenterMsg = "SysMessageCenterMsg";
        
        public const string SysDeleteMsg = "SysDeleteMsg";
        
        /// <summary>
        /// Its value is "SysApproveMsg", without the d in the member name, so code matching a typed
        /// literal has to use that spelling; reusing this constant avoids the mismatch.
        /// </summary>
        public const string SysApprovedMsg ="SysApproveMsg";
        
        public const string SysRejectedMsg ="SysRejectedMsg";
        
        public const string SysUnhandledMsg = "SysUnhandledMsg";
        
        public const string SysUnreadMessage = "SysUnreadMessage";

        public const string SysDeleteMessageByName = "SysDeleteMessageByName";

        public const string ChangeGoldMsg = "ChangeGoldMsg";
        
        public const string NavigationTopMsg = "NavigationTopMsg";
        
        public const string NavigationLeftMsg = "NavigationLeftMsg";
        
        public const string ControlCenterStateMessage = "ControlCenterStateMessage";

        public const string GetMessageNumberMessage = "GetMessageNumberMessage";

        public const string ShowPlayerProfileMsg = "ShowPlayerProfileMsg";

        public const string UserSelectedStatusMsg = "UserSelectedStatusMsg";

        public const string IMSelectedStatusMsg = "IMSelectedStatusMsg";

        public const string ReloadBuddyListMsg = "ReloadBuddyListMsg";

        public const string ReloadClubListMsg = "ReloadClubListMsg";

        public const string ReloadCorpsListMsg = "ReloadCorpsListMsg";

        public const string NotifyDeleteBuddyMsg = "NotifyDeleteBuddyMsg";

        public const string ReloadMemberListMsg = "ReloadMemberListMsg";
        
        public const string RfShowOrHideModule = "RfShowOrHideModule";

        public const string ChangeWorkSpace = "ChangeWorkSpace";

        public const string AddMsgToView = "AddMsgToView";

        public const string HsChangeRegion = "HsChangeRegion";
        
        public const string HsChangeWorkSpace = "HsChangeWorkSpace";

        public const string HsReadyGame = "HsReadyGame";

        public const string HsCancelGame = "HsCancelGame";

        public const string UpdateHsFreeGold = "UpdateHsFreeGold";

        public const string TvSetStatusMsg = "TvSetStatusMsg";

        public const string StopTvLivStatusMsg = "StopTvLivStatusMsg";

        public const string StatusChangedMsg = "StatusChangedMsg";

        public const string RecvChatMsg = "RecvChatMsg";

        public const string NotifyAddBuddyMsg = "NotifyAddBuddyMsg";

        public const string NotifyHandleAddBuddyMsg = "NotifyHandleAddBuddyMsg";

        public const string RewardGiftMsg = "RewardGiftMsg";

        public const string SignSuccessMsg = "SignSuccessMsg";

        #region LOL大厅相关

        /// <summary>
        /// Match-formed, room-created and battle-result notices; they line up with
        /// MatchSuccessResp, NotifyRoomCreatedResp and BattleResultResp by name only, since nothing
        /// here binds them together.
        /// </summary>
        public const string NotifyMatchSuccessMsg = "NotifyMatchSuccessMsg";

        public const string NotifyRoomCreatedMsg = "NotifyRoomCreatedMsg";

        public const string NotifyBattleResultMsg = "NotifyBattleResultMsg";

        #endregion

        #region 组队

        /// <summary>
        /// NotifyJoinTeamMsg is distinct from JoinTeamMsg in the PK group and from
        /// NotifyJoinClubTeamMsg in the club group, so choose by the full value.
        /// </summary>
        public const string NotifyTeamCreateMsg = "NotifyTeamCreateMsg";

        public const string NotifyJoinTeamMsg = "NotifyJoinTeamMsg";

        public const string NotifyKickOutTeamMsg = "NotifyKickOutTeamMsg";

        public const string NotifyExitTeamMsg = "NotifyExitTeamMsg";

        public const string NotifyTeamDestroyMsg = "NotifyTeamDestroyMsg";

        public const string InviteJoinTeamMsg = "InviteJoinTeamMsg";

        #endregion

        /// <summary>
        /// These view-opening keys and the match start, cancel and all-confirmed notices sit
        /// outside any region; their place in the file has no effect.
        /// </summary>
        public const string LolOpenView = "LolOpenView";
        /// <summary>
        /// 打开LOL战中
        /// </summary>
        public const string LolOpenToWarView = "LolOpenToWarView";
        /// <summary>
        /// 打开LOL交锋路
        /// </summary>
        public const string LolOpenPathView = "LolOpenPathView";
        /// <summary>
        /// 匹配成功通知消息
        /// </summary>
        public const string NotifyMatchStartMsg = "NotifyMatchStartMsg";
        /// <summary>
        /// 撤销
        /// </summary>
        public const string NotifyMatchCancelMsg = "NotifyMatchCancelMsg";

        public const string NotifyUsersAllConfirmMsg = "NotifyUsersAllConfirmMsg";

        public const string NotifyRefereeReceiveSuccessMsg = "NotifyRefereeReceiveSuccessMsg";

        public const string NotifyRefereeCompleteTaskMsg = "NotifyRefereeCompleteTaskMsg";


        #region 交锋路 (LOL PK 认可)

        /// <summary>
        /// UpdateFreeGold in this group differs from UpdateHsFreeGold above.
        /// </summary>
        public const string MatchRoomCreateMsg = "MatchRoomCreateMsg";

        public const string JoinTeamMsg = "JoinTeamMsg";

        public const string DestroyRoomMsg = "DestroyRoomMsg";

        public const string UserReadyMsg = "UserReadyMsg";

        public const string BetInfoChangeMsg = "BetInfoChangeMsg";

        public const string MatchConfirmMsg = "MatchConfirmMsg";

        public const string UpdateFreeGold = "UpdateFreeGold";

        # endregion 交锋路 (LOL PK 认可)

        #region 俱乐部

        public const string NotifyJoinClubMsg = "NotifyJoinClubMsg";

        public const string NotifyInviteClubMsg = "NotifyInviteClubMsg";

        public const string ModifyClubMemberEventMsg = "ModifyClubMemberEventMsg";

        /// <summary>
        /// The value is spelled exactly as NotifAypplyClubEventMsg; reuse this constant rather than
        /// retyping it.
        /// </summary>
        public const string NotifAypplyClubEventMsg = "NotifAypplyClubEventMsg";

        public const string NotifyEditNoticeEventMsg = "NotifyEditNoticeEventMsg";

        public const string NotifyJoinClubTeamMsg = "NotifyJoinClubTeamMsg";

        #endregion

        #region 竞赛赛事

        public const string ChangeRaceWorkSpace = "ChangeRaceWorkSpace";

        public const string NotifyRaceInvalidMsg = "NotifyRaceInvalidMsg";

        public const string NotifyRaceContestMsg = "NotifyRaceContestMsg";

        #endregion

        #region HS

        /// <summary>
        /// The value ends in "MSg" with a capital S, unlike the member name, and it differs from
        /// HsNotifyMatchSuccessedMsg below. String equality is case-sensitive by default, so the
        /// literal "HsMatchSuccessedMsg" will not match.
        /// </summary>
        public const string HsMatchSuccessedMsg = "HsMatchSuccessedMSg";

        public const string HsNotifyMatchSuccessedMsg = "HsNotifyMatchSuccessedMsg";

        public const string HsNotifyAllReadiedMsg = "HsNotifyAllReadiedMsg";

        public const string HsNotifyGameResultMsg = "HsNotifyGameResultMsg";

        public const string HsNotifyGameOverMsg = "HsNotifyGameOverMsg";

        public const string HsNotifyCancelGameMsg = "HsNotifyCancelGameMsg";

        #endregion

        public const string HsExecuteCmdMsg = "HsExecuteCmdMsg";
        public const string NotifyAnnouncement = "NotifyAnnouncement";

        public const string NotifyLevelChangedMsg = "NotifyLevelChangedMsg";

        /// <summary>
        /// The value has a trailing space after NotifyEndLiveMsg, so a literal without that space
        /// does not match this key.
        /// </summary>
        public const string NotifyEndLiveMsg = "NotifyEndLiveMsg ";

        public const string PlayerWealthMsg = "PlayerWealthMsg";

        public const string RechargeDiaMondMsg = "RechargeDiaMondMsg";

        public const string UpdateAvatar = "UpdateAvatar";

        public const string NotifyRefereeOrder = "NotifyRefereeOrder";

        public const string NotifyCancelReception = "NotifyCancelReception";

        public const string OpenSettingView = "OpenSettingView";
    }
}
