/*
 * Sends club invitations and fetches the contact list that invitees are picked from. Both methods
 * build a request and wrap it in a CommandModel with the matching C2SCode and label. They pass it,
 * with the callbacks, to ServiceBase.SendRequest, and the reply bytes go to onResult unparsed.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class InviteClubMemberService : IInviteClubMemberService
    {
        public const string StrInviteClubMember = "Club InviteClubMember";
        public void InviteClubMemberArgs(long uid, string targetName, long clubId, Action<Exception> onException,
            Action<byte[]> onResult)
        {
            // The invitee is named by targetName rather than by an id, so a typed name and a
            // picked contact both go through this one request.
            var request = new InviteClubMemberReq()
            {
                FromId = uid, TargetName = targetName, ClubId = clubId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.InviteClubMemberReq,
                Name = StrInviteClubMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        public const string StrGetBuddyList = "Club  Get Buddy List";
        /// <summary>
        /// / 获取联系人
        /// </summary>
        public void GetBuddiesListRequest(Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetBuddyListReq
            {
            };
            var command = new CommandModel
            {
                Id = (short) C2SCode.GetBuddyList,
                Name = StrGetBuddyList
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
