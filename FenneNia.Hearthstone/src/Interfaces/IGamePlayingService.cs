/*
 * Declares the game-session requests, some keyed by a match id and some with no id, that report
 * back through two callbacks: one taking an Exception and one taking the reply as a raw byte
 * array.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IGamePlayingService : IService
    {
        /// <summary>
        /// result is a plain int code, and this interface does not set what its values mean.
        /// </summary>
        void PostGameResultReq(string matchId, int result, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void StopGameReq(string matchId, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void CancelGameReq(string matchId, int status, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void SendMessageReq(string matchId, int teamId, string content, System.Action<Exception> onException, System.Action<byte[]> onResult);

        void ExitRoomReq(System.Action<Exception> onException, System.Action<byte[]> onResult);

        void BeginGameReq(System.Action<Exception> onException, System.Action<byte[]> onResult);

        void ReadGameReq(int status,System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
