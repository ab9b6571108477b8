/*
 * Names the pushed messages the client handles, and the constants of the packet frame. Each
 * CommandId member renames a CommandType constant, so its value always follows CommandType.
 * MessageConstant holds the byte count of the header's length field, the full header size and a
 * status value named Ok.
 */
namespace FenneNia.Domain.Constant
{
    /// <summary>
    /// 客户端处理的推送命令号（取自 CommandType）
    /// </summary>
    public static class CommandId
    {
        /// <summary>
        /// These are const fields. A reading assembly copies each value in when it is compiled, so
        /// after CommandType changes, that assembly has to be rebuilt before it sees the new
        /// number.
        /// </summary>
        public const int RecvChatMsgResp = CommandType.RecvChatMsgCmdId;
        public const int StatusChangedResp = CommandType.StatusChangedCmdId;
        public const int NotifyHandleAddBuddyApply = CommandType.NotifyHandleAddBuddyCmdId;
        public const int NotifyReceiveAddBuddyApply = CommandType.NotifyAddBuddyCmdId;
        public const int NotifyMatchSuccessResp = CommandType.NotifyMatchSuccess;
        public const int NotifyRoomCreatedResp = CommandType.NotifyRoomCreated;
        public const int MatchConfirmResp = CommandType.MatchConfirm;
        public const int NotifyBattleResultResp = CommandType.NotifyBattleResult;
        public const int NotifyBeDeletedBuddy = CommandType.NotifyDeleteBuddyCmdId;
        public const int NotifyTeamCreateResp = CommandType.NotifyTeamCreate;
        public const int NotifyJoinTeamResp = CommandType.NotifyJoinTeam;
        public const int NotifyKickOutTeamResp = CommandType.NotifyKickOutTeam;
        public const int NotifyExitTeamResp = CommandType.NotifyExitTeam;
        public const int NotifyTeamDestroyResp = CommandType.NotifyTeamDestroy;
        /// <summary>
        /// The team-invitation push maps to InviteJoinTeamMsg, not to a Notify-named constant.
        /// </summary>
        public const int NotifyInviteJoinTeamResp = CommandType.InviteJoinTeamMsg;
        public const int NotifyMatchStartResp = CommandType.NotifyMatchStart;
        public const int NotifyMatchCancelResp = CommandType.NotifyMatchCancel;
        public const int NotifyInviteClubResp = CommandType.NotifyInviteClub;
        public const int NotifyJoinClubResp = CommandType.NotifyJoinClub;
        public const int NotifyUsersAllConfirmResp = CommandType.NotifyUsersAllConfirm;
        /// <summary>
        /// Club member changes arrive under NotifyModifyClubMember; only the name here differs.
        /// </summary>
        public const int ModifyClubMemberEventResp = CommandType.NotifyModifyClubMember;
        public const int NotifyRefereeReceiveSuccessResp = CommandType.NotifyRefereeReceiveSuccess;
        public const int NotifyEditNoticeEventResp = CommandType.NotifyEditNotice;
        /// <summary>
        /// The name is spelled as it stands in CommandType, so both must be searched with this
        /// spelling.
        /// </summary>
        public const int NotifAypplyClubEventResp = CommandType.NotifAypplyClub;
        public const int NotifyRefereeCompleteTaskResp = CommandType.NotifyRefereeCompleteTask;
        public const int NotifyJoinClubTeamResp = CommandType.NotifyJoinClubTeam;
        public const int BetInfoChangeResp = CommandType.BetInfoChange;
        public const int MatchRoomCreateResp = CommandType.MatchRoomCreate;
        /// <summary>
        /// Plain JoinTeam is matched as a push here, alongside NotifyJoinTeamResp and
        /// NotifyJoinClubTeamResp, which use different numbers.
        /// </summary>
        public const int JoinTeamResp = CommandType.JoinTeam;
        public const int DestroyRoomResp = CommandType.DestroyRoom;
        public const int UserReadyResp = CommandType.UserReady;
        public const int HsNotifyMatchSuccessedResp = CommandType.HsNotifyMatchSuccessedCmdId;
        public const int HsNotifyGameResultResp = CommandType.HsNotifyGameResultCmdId;
        public const int HsNotifyGameOverResp = CommandType.HsNotifyGameOverCmdId;
        public const int HsNotifyCancelGameResp = CommandType.HsNotifyCancelGameCmdId;
        public const int NotifyRaceInvalidResp = CommandType.NotifyRaceInvalidCmdId;
        public const int NotifyRaceContestResp = CommandType.NotifyRaceContestCmdId;
        public const int PlayerWealthResp = CommandType.PlayerWealthCmdId;
        /// <summary>
        /// Recharge pushes map to NotifyRecharge, despite this name.
        /// </summary>
        public const int RechargeDiaMondResp = CommandType.NotifyRecharge;
        public const int RewardGiftResp = CommandType.RewardGiftCmdId;
        public const int NotifyLevelChangedResp = CommandType.NotifyLevelChangedCmdId;
        public const int NotifyEndLiveResp = CommandType.NotifyEndLive;
        public const int NotifyRefereeOrderResp = CommandType.NotifyRefereeOrderCmdId;
        public const int NotifyCancelReceptionResp = CommandType.NotifyCancelReceptionCmdId;
        public const int NotifyAnnouncementResp = CommandType.NotifyAnnouncementCmdId;
        /// <summary>
        /// Ends in Req like a request, but it sits in this table and is matched the same way as the
        /// Resp members.
        /// </summary>
        public const int ChangeTvAddressReq = CommandType.ChangeTvAddress;
    }

    /// <summary>
    /// Framing constants of the packet format, kept apart from the command numbers above.
    /// </summary>
    public static class MessageConstant
    {
        /// <summary>
        /// 包头长度字段的字节数
        /// </summary>
        public const int Header_Size = 4;

        /// <summary>
        /// 包头字节数
        /// </summary>
        public const int Header_SerializableSize = 18;

        public const int Ok = 200;
    }
}
