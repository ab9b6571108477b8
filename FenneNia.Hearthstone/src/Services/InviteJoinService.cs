/*
 * Sends the two invitation requests: inviting a user into the current room by uid and name, and
 * accepting an invitation by naming the inviter and the room. Both set GameId to 2 and go through
 * ServiceBase.SendRequest, which reports to the onException and onResult callbacks.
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
    internal class InviteJoinService: IInviteJoinService, IService
    {
        public const string StrInviteJoinRoom = "Invite Join Room";
        public const string StrAcceptInvite = "Accept Join Room";

        public void InviteJoinRoomReq(long uid, string name, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.InviteJoinRoom, Name = StrInviteJoinRoom };
            var req = new InviteJoinTeamReq
            {
                GameId = 2,
                TargetUid = uid,
                UserName = name
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// InviteJoinModel in this module holds FromUid and RoomName in the form this request
        /// takes.
        /// </summary>
        public void AcceptInviteJoinRoomReq(long fromUid,string roomName,Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.AcceptInviteRoom, Name = StrAcceptInvite };
            var req = new AcceptInviteJoinRoomReq
            {
                GameId = 2,
                FromUid = fromUid,
                RoomName = roomName
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
