/*
 * Sends the two requests for getting into a match room: creating a new room, or joining an
 * existing one by name and password. Both set GameId to 2, turn the player type enum into its
 * integer code, and pass the command and request body to ServiceBase.SendRequest. Results come
 * back through the exception and byte-array callbacks.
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
    class EnterRoomService : IEnterRoomService, IService
    {
        public const string StrCreateRoom = "Create Room";
        public const string StrEnterRoom = "Enter Room";

        public void CreateRoomReq(bool isTeam, EnumPlayerType type, Action<Exception> onException, Action<byte[]> onResult){
            // The command id is the RequestCommand value narrowed to short; the name string labels
            // the command.
            var cmd = new CommandModel { Id = (short)RequestCommand.CreateRoom, Name = StrCreateRoom };
            var req = new CreateRoomReq
            {
                GameId = 2,
                IsTeam = isTeam,
                Type = (int)type
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        public void JoinRoomReq(string roomName, string pwd, bool isTeam, EnumPlayerType type, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.JoinRoom, Name = StrEnterRoom };
            var req = new JoinRoomReq
            {
                GameId = 2,
                RoomName = roomName,
                Pwd =pwd,
                IsTeam = isTeam,
                Type =(int)type
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
