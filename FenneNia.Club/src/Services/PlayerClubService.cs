/*
 * Sends the requests a club member uses from the club page: list members, quit, edit the
 * announcement, read level rules and privileges, and set a team captain. Each method builds one
 * request and tags a CommandModel with the matching C2SCode and a label constant. It hands both,
 * plus the callbacks, to ServiceBase.SendRequest. The class is internal, so only code in this
 * assembly can create it directly.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    internal class PlayerClubService : IPlayerClubService
    {
        public const string StrGetClubMember = "Club  GetClubMember";
        public void GetClubMemberArgs(long clubid, Action<Exception> onException, Action<byte[]> onResult)
        {
            // The member list is requested for the single club id given, and the reply goes to
            // onResult as raw bytes.
            var request = new GetClubMemberReq()
            {
                ClubId = clubid
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubMemberReq,
                Name = StrGetClubMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        public const string StrManageApplyClub = "Club ManageApplyClub";
        public void QuitClub(long memberId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Quitting names the member by MemberId, and the club id is not part of the request.
            var request = new QuitClubReq()
            {
                MemberId = memberId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.QuitClubReq,
                Name = StrQuitClub
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrEditClubAnnouncement = "Club EditClubAnnouncement";
        public void EditClubAnnouncement(long clubid, string notice, string oldNotice, string userName, Action<Exception> onException, Action<byte[]> onResult)
        {
            // The new text, the previous text and the editor's user name all go out in one
            // request, so the server gets both versions of the notice.
            var request = new EditClubAnnouncementReq
            {
                ClubId = clubid, OldNotice = oldNotice, Notice = notice, UserName = userName
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.EditClubAnnouncementReq,
                Name = StrEditClubAnnouncement
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public void GetClubLevelRuleArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            // GetClubLevelRuleReq has no fields; GetClubInfoService sends the same request code
            // under a different label.
            var request = new GetClubLevelRuleReq();
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubLevelRuleReq,
                Name = StrGetClubLevelRule
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrGetClubLevelRule = "Club GetClubLevelRule";
        public void GetClubLevelPrivilegeArgs(int level, Action<Exception> onException, Action<byte[]> onResult)
        {
            // level is passed without any range check, and only that one level's privileges are
            // requested.
            var request = new GetClubLevelPrivilegeReq()
            {
                Level = level,
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubLevelPrivilegeReq,
                Name = StrGetClubLevelPrivilege
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrGetClubLevelPrivilege = "Club GetClubLevelPrivilege";
        public const string StrQuitClub = "Club QuitClub ";
        public const string StrSetCaptain = "SetCaptain";

        /// <summary>
        /// Uses the same request and label text as ManageCorpsService.SetCaption, so either class
        /// can be used to set a captain.
        /// </summary>
        public void SetCaption(long targetUid, long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new SetCaptainReq()
            {
                TargetUid = targetUid,
                TeamId = teamId
            };

            var command = new CommandModel
            {
                Id = (short)C2SCode.SetCaptainReq,
                Name = StrSetCaptain
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
