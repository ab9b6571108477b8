/*
 * Sends the two requests both team pages share: the game list and the members of one team.
 * Each method fills its request, labels a CommandModel with the matching C2SCode and hands both,
 * with the callbacks, to ServiceBase.SendRequest.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class CorpCommonService : ICorpCommonService
    {
        public const string StrGetGame = "GetGame";
        public void GetGameArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetGameReq();
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetGame,
                Name = StrGetGame
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrGetTeamMember = "GetTeamMember";
        public void GetTeamMember(int teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetTeamMemberReq
            {
                TeamId = teamId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetTeamMember,
                Name = StrGetTeamMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
