/*
 * Builds and sends club lookup requests: the caller's club list by user id, a reply to a club
 * invitation, and the club level rules. Each method fills a request object and pairs it with a
 * CommandModel whose Id is the matching C2SCode and whose Name is one of the label constants. It
 * then hands both, with the two callbacks, to ServiceBase.SendRequest. Nothing is returned, and no
 * reply is read here.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class GetClubInfoService : IGetClubInfoService
    {
        public const string StrManageInviteMember = "Club StrManageInviteMember";
        public void GetClubModelListArgs(int uid, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetClubReq()
            {
                Uid = uid
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubReq,
                Name = StrGetClub
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        /// <summary>
        /// applyIdd and status are copied unchanged into ManageInviteMemberReq, and the status
        /// value is not checked on the client.
        /// </summary>
        public void ManageInviteClubArgs(long applyIdd,long status,Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new ManageInviteMemberReq()
            {
                ApplyId=applyIdd,
                  Status=status  
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ManageInviteMemberReq,
                Name = StrManageInviteMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
        public const string StrGetClub = "GET CLUB";
        public const string StrGetClubRules = "GET Rules";
        public void GetClubLevelPrivilegeImageArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetClubLevelRuleReq();
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubLevelRuleReq,
                Name = StrGetClubRules
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
