/*
 * Command codes of the club requests sent to the game server (values from CommandType).
 * The services cast a member to short for CommandModel.Id.
 */
using FenneNia.Domain;

namespace FenneNia.Club.Services
{
    /// <summary>
    /// 俱乐部、战队请求的命令号
    /// </summary>
    public enum C2SCode : short
    {
        /// <summary>
        /// 获取联系人列表
        /// </summary>
        GetBuddyList = CommandType.GetBuddyListCmdId,

        #region 俱乐部
        /// <summary>
        /// Each club request takes its wire number from the CommandType constant on its right, so a
        /// renumbering there carries over here. Because the enum's underlying type is short, every
        /// such constant must fit in a short or the enum does not compile.
        /// </summary>
        GetClubReq = CommandType.GetClubByUerId,
        GetClubMemberReq = CommandType.GetClubMemberByUerId,
        GetClubLimitReq = CommandType.GetClubLimit,
        GetClubByNameReq = CommandType.GetClubByName,
        ApplyClubReq = CommandType.ApplyClub,
        CheckClubName = CommandType.CheckClubName,
        GetBadge = CommandType.GetBadge,
        CreateClub = CommandType.CreateClub,
        GetClubJobReq = CommandType.GetClubJob,
        KickClubMemberReq = CommandType.KickClubMember,
        TransferClubReq = CommandType.TransferClub,
        GetApplyListReq = CommandType.GetApplyList,
        SetClubMemberJobReq = CommandType.SetClubMemberJob,
        ManageApplyClubReq = CommandType.ManageApplyClub,
        InviteClubMemberReq = CommandType.InviteClubMember,
        EditClubAnnouncementReq = CommandType.EditClubAnnouncement,
        ManageInviteMemberReq = CommandType.ManageInviteMember,
        QuitClubReq = CommandType.QuitClub,
        GetClubLevelPrivilegeReq = CommandType.GetClubLevelPrivilege,
        /// <summary>
        /// Named for the level rule but bound to the privilege image command, so a level-rule
        /// request goes out under that number.
        /// </summary>
        GetClubLevelRuleReq = CommandType.GetClubLevelPrivilegeImage,
        #endregion

        #region 战队
        /// <summary>
        /// Team requests. Like the club ones, each value is a CommandType constant, and a service
        /// casts it back to short for CommandModel.Id.
        /// </summary>
        GetGame = CommandType.GetGameCmdId,
        GetClubTeam = CommandType.GetClubTeamInfo,
        GetTeamByUser = CommandType.GetTeamByUserId,
        /// <summary>
        /// Counting a club's teams is sent as the team-number command.
        /// </summary>
        GetCountClubTeamReq = CommandType.GetCountTeamNumber,
        CreateTeamReq = CommandType.CreateTeam,
        ApplyTeam = CommandType.ApplyTeam,
        ManageJoinTeam = CommandType.ManageJoinTeam,
        GetTeamMember = CommandType.GetTeamMember,
        GetClubFriendReq = CommandType.GetClubFriend,
        ManageTeamMemberReq = CommandType.ManageTeamMember,
        ElevateNumberReq = CommandType.ElevateNumber,
        DissolveTeamReq = CommandType.DissolveTeam,
        KickTeamMemberReq = CommandType.KickTeamMember,
        InviteTeamMemberReq = CommandType.InviteTeamMember,
        GetManageTeamReq = CommandType.GetManageTeam,
        QuitTeam = CommandType.QuitTeam,
        /// <summary>
        /// The answer to a team invitation is sent under the general ManageInvite command.
        /// ClubTeamService.ManageInviteTeam is the method that uses it.
        /// </summary>
        ManageInviteTeam = CommandType.ManageInvite,
        SetCaptainReq = CommandType.SetCaptain,
        GetExpenseGoldReq = CommandType.GetExpenseGold
        #endregion
    }
}
