/*
 * Sends two team member requests: removing a member from a team and loading a team's members for
 * management. Both build their request and label a CommandModel with the matching C2SCode and name
 * constant. They forward it, with the callbacks, to ServiceBase.SendRequest.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class ManageTeamMemberService : IManageTeamMemberService
    {
        public const string StrKickTeamMember = "KickTeamMember";
        public void KickTeamMember(long temaId,string targetName, Action<Exception> onException, Action<byte[]> onResult)
        {
            // The member to kick is named by TargetName rather than by a uid, and temaId selects
            // the team the member is removed from.
            var request = new KickTeamMemberReq()
            {
                TargetName = targetName,
                TeamId = temaId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.KickTeamMemberReq,
                Name = StrKickTeamMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);

        }

        public const string StrManageTeamMember = "ManageTeamMember";
        public void ManageTeamMember(long teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new ManageTeamMemberReq()
            {
               TeamId = teamId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ManageTeamMemberReq,
                Name = StrManageTeamMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);

        }
    }
}
