/*
 * Sends the matchmaking requests: joining the queue with a bet amount, leaving it, and confirming
 * readiness once a match is found. Each one sets GameId to 2 and sends through
 * ServiceBase.SendRequest, reporting only through the callbacks.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;

namespace FenneNia.Hearthstone.Services
{
    internal class MatchFlowService : IMatchFlowService, IService
    {
        public const string StrStartMatch = "Start Match";
        public const string StrCancelMatch = "Cancel Match";
        public const string StrConfirmReady = "Confirm Ready";

        //申请匹配,服务端有推送
        public void StartMatchReq(int betGold, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.StartMatch, Name = StrStartMatch };
            var req = new StartMatchArgsReq
            {
                GameId = 2,
                BetGold = betGold
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        //取消匹配
        public void CancelMatchReq(Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.CancelMatch, Name = StrCancelMatch };
            // Cancelling reuses the start-match request type with only GameId set, so BetGold is
            // left unset.
            var req = new StartMatchArgsReq
            {
                GameId = 2
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Does nothing and never calls either callback.
        /// </summary>
        public void MatchSuccessedReq(Action<Exception> onException, Action<byte[]> onResult){
        }

        //匹配之后的准备
        public void ConfirmReadyReq(string matchId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel { Id = (short)RequestCommand.ConfirmReady, Name = StrConfirmReady };
            // Status is always sent as UserAppStatus.InMatChing; the caller supplies only the
            // match id.
            var req = new ConfirmReadyArgsReq
            {
                GameId = 2,
                MatchId = matchId,
                Status = (int)UserAppStatus.InMatChing
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
