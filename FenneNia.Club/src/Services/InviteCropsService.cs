/*
 * Sends two team-related requests: inviting a named player into a game's team, and querying club
 * friends for one club and game. Each method builds its request and tags a CommandModel with the
 * matching C2SCode and label. It forwards everything to ServiceBase.SendRequest without reading
 * the reply.
 */
using System;
using FenneNia.Club.Interfaces;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Club.Services
{
    public class InviteCropsService : IInviteCropsService
    {
        public const string StrInviteTeamMember = "InviteTeamMember";
        public void InviteTeamMember(long gameId, string targetName, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new InviteTeamMemberReq()
            {
                TargetName = targetName, GameId = gameId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.InviteTeamMemberReq,
                Name = StrInviteTeamMember
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrGetClubFriend = "GetClubFriend";
        public void GetClubFriend(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Both ClubId and GameId are sent, so each friend query covers one club and one game;
            // switching either one needs a new call.
            var request = new GetClubFriendReq()
            {
                ClubId=clubId,
                GameId=gameId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubFriendReq,
                Name = StrGetClubFriend
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
