/*
 * Sends the requests made during a room game: posting a result, cancelling, reporting the game
 * over, chatting, leaving the room, starting and signalling readiness. Each one builds a
 * CommandModel from a RequestCommand id and label, plus a request body with GameId set to 2, and
 * passes both to ServiceBase.SendRequest. Answers and failures come back only through the onResult
 * bytes and onException callbacks, so no method here waits or returns a value.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.Hearthstone;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;

namespace FenneNia.Hearthstone.Services{
    class GamePlayingService : IGamePlayingService, IService{
        public const string StrPostResult = "Post Game Result";
        public const string StrPostEnd = "Post Game End";
        public const string StrCancelGame = "Cancel Game Request";//取消比赛
        public const string StrExitRoom = "Exit Room";
        public const string StrBeginGame = "Begin Game";
        public const string StrReadGame = "Read Game";

        /// <summary>
        /// The result integer is sent unchanged as GameResult; no range check is made here.
        /// </summary>
        public void PostGameResultReq(string matchId, int result, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.PostHsGameResult, Name = StrPostResult};
            var req = new GameResultReq
            {
                GameId = 2,
                MatchId = matchId,
                GameResult = result
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Status is sent as given, together with the match id.
        /// </summary>
        public void CancelGameReq(string matchId, int status, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.CancelGame, Name = StrCancelGame};
            var req = new CancelGameReq
            {
                GameId = 2,
                MatchId = matchId,
                Status = status
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Reports the match as over by its id; it is sent under the GameOver command with the
        /// post-game-end label.
        /// </summary>
        public void StopGameReq(string matchId, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.GameOver, Name = StrPostEnd };
            var req = new ReportGameOverArgsReq
            {
                GameId = 2,
                MatchId = matchId
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Chat goes through the shared GameService with the Hearthstone game type instead of being
        /// built here.
        /// </summary>
        public void SendMessageReq(string matchId, int teamId, string content, Action<Exception> onException, Action<byte[]> onResult){
            GameService.SendMessageReq(EnumGameType.Hearthstone, matchId, teamId, content, onException, onResult);
        }

        /// <summary>
        /// Takes no room name; the request carries only the game id.
        /// </summary>
        public void ExitRoomReq(Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.ExitRoom, Name = StrExitRoom};
            var req = new ExitRoomReq{ GameId = 2 };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        public void BeginGameReq(Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.StartRoomMatch, Name = StrBeginGame};
            var req = new StartRoomMatchReq{GameId = 2};
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Status is passed to ReadyRoomReq as given.
        /// </summary>
        public void ReadGameReq(int status, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.ReadyRoomMatch, Name = StrReadGame};
            var req = new ReadyRoomReq
            {
                GameId = 2,
                Status = status
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
