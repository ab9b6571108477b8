/*
 * Sends match-lifecycle requests: cancelling a pending match and reporting a game's start or end
 * by match id. Each one goes through SendRequest with its own code, and the raw reply is passed to
 * onResult.
 */
using System;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class ReadyGoService : BaseService, IReadyGoService
    {
        public void CancelMatch(Action<byte[]> onResult)
        {
            var req = new CancelMatchArgsReq();
            SendRequest(req, 15, onResult, "CancelMatch");
        }
        public void ReportGameOver(Action<byte[]> onResult, string matchId)
        {
            var req = new ReportGameOverArgsReq()
            {
                MatchId = matchId
            };
            SendRequest(req, 17, onResult, "ReportGameOver");
        }
        /// <summary>
        /// Type is always sent as 1 alongside the caller's match id.
        /// </summary>
        public void ReportGameStart(Action<byte[]> onResult, string matchId)
        {
            var req = new ReportGameStartReq()
            {
                Type = 1,
                MatchId = matchId
            };
            SendRequest(req, 91, onResult, "ReportGameStart");
        }
    }
}
