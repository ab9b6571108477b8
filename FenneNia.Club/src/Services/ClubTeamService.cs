/*
 * Sends the team requests of the club team page: the club's teams and the player's own teams for
 * a game, leaving and applying to a team, and the answers to a team application or invitation.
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
    /// <summary>
    /// Holds no instance state, only constants. Every call builds a fresh request and command, so
    /// one instance can serve the whole page.
    /// </summary>
    public class ClubTeamService : IClubTeamService
    {
        /// <summary>
        /// Each Str constant becomes CommandModel.Name, sent beside the numeric Id. The server
        /// command itself is chosen by the C2SCode value, not by this text.
        /// </summary>
        public const string StrGetClubTeam = "GetClubTeam";
        public void GetClubTeamInfoArgs(long clubId, int gameId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetClubTeamReq
            {
                ClubId = clubId,
                GameId = gameId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetClubTeam,
                Name = StrGetClubTeam
            };
            // The method returns nothing. The caller learns the outcome only through onException,
            // or through onResult with the reply still as raw bytes to decode.
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrGetTeamByUserId = "GetTeamByUserId";
        /// <summary>
        /// Takes gameId as a long, where GetClubTeamInfoArgs takes an int. GetTeamByUserReq accepts
        /// the long as given.
        /// </summary>
        public void GetTeamByUserIdArgs(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new GetTeamByUserReq
            {
                ClubId = clubId,
                GameId = gameId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.GetTeamByUser,
                Name = StrGetTeamByUserId
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrQuitTeam = "QuitTeam";
        /// <summary>
        /// Only the team id is sent; neither club nor game is named.
        /// </summary>
        public void QuitTeam(int teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new QuitTeamReq
            {
                TeamId = teamId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.QuitTeam,
                Name = StrQuitTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrApplyTeam = "ApplyTeam";
        /// <summary>
        /// The game id travels with the team id, so a team is applied to within the context of one
        /// game.
        /// </summary>
        public void ApplyTeam(int gameId, int teamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new ApplyTeamReq
            {
                GameId = gameId,
                TeamId = teamId
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ApplyTeam,
                Name = StrApplyTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrManageJoinTeam = "ManageJoinTeam";
        /// <summary>
        /// 处理加入战队的申请
        /// </summary>
        public void ManageApplaynTeam(long applyId, int status, Action<Exception> onException, Action<byte[]> onResult)
        {
            var request = new ManageJoinTeamReq
            {
                ApplyId = applyId,
                Status = status
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ManageJoinTeam,
                Name = StrManageJoinTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }

        public const string StrManageInviteTeam = "ManageInviteTeam";
        /// <summary>
        /// 处理加入战队的邀请
        /// </summary>
        public void ManageInviteTeam(long applyId, int status, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Reuses ManageJoinTeamReq, the request type used for answering an application, with
            // applyId holding the invitation's id. Only the command Id and Name below mark this as
            // an invitation answer rather than an application answer.
            var request = new ManageJoinTeamReq
            {
                ApplyId = applyId,
                Status = status
            };
            var command = new CommandModel
            {
                Id = (short)C2SCode.ManageInviteTeam,
                Name = StrManageInviteTeam
            };
            ServiceBase.SendRequest(command, request, onException, onResult);
        }
    }
}
