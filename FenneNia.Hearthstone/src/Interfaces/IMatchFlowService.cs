/*
 * Declares matchmaking requests: starting with a gold stake, cancelling, the match-success call
 * and confirming readiness for a match id, each answering via exception and byte-array callbacks.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IMatchFlowService : IService
    {
        void StartMatchReq(int betGold, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void CancelMatchReq(System.Action<Exception> onException, System.Action<byte[]> onResult);

        void MatchSuccessedReq(System.Action<Exception> onException, System.Action<byte[]> onResult);

        void ConfirmReadyReq(string matchId, System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
