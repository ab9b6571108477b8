/*
 * Wraps four LOL requests: list the orders waiting for a referee, take one over, join a room and
 * create a room. Each method builds a CommandModel from a GameCommand id and a request tagged with
 * the LOL game id, then hands both to ServiceBase.SendRequest. Errors go to the exception
 * callback, and replies arrive undecoded as byte arrays. The class is internal, and the
 * matching-order view model creates it directly.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOLReferee.Interfaces;

namespace FenneNia.LOLReferee.Services
{
    internal class MatchingOrderService : IMatchingOrderService, IService
    {
        public const string StrGetMatchingOrders = "Get Matching Orders";
        public const string StrTakeoverOrder = "Referee Takeover Order";

        /// <summary>
        /// count and random are passed through unchanged as Count and RandomNum. MatchRandomType 1
        /// and UrlType 2 are fixed for every call.
        /// </summary>
        public void GetMatchingOrderList(int count, int random, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.GetMatchingOrderList,
                Name = StrGetMatchingOrders
            };

            GetMatchingOrdersReq req = new GetMatchingOrdersReq
            {
                GameId = (int)EnumGameType.LOL,
                Count = count,
                MatchRandomType = 1,
                UrlType = 2,
                RandomNum = random
            };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// The reply starts with a response header. MatchingOrderViewModel checks that header for
        /// code 200 before it decodes a TakeoverMatchingOrderResp.
        /// </summary>
        public void TakeoverMatchingOrder(string matchId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.TakeoverMatchingOrder,
                Name = StrTakeoverOrder
            };

            TakeoverMatchingOrderReq req = new TakeoverMatchingOrderReq { GameId = (int)EnumGameType.LOL, MatchId = matchId };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Parameter order differs from the list and takeover calls: onResult comes first and
        /// onException last, so positional callers must match it.
        /// </summary>
        public void JoinRoom(Action<byte[]> onResult, string roomName, string pwd, bool isTeam, int type, Action<Exception> onException)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.JoinRoom,
                Name = "JoinRoom"
            };

            JoinRoomReq req = new JoinRoomReq()
            {
                RoomName = roomName,
                Pwd = pwd,
                IsTeam = isTeam,
                Type = type,
                GameId = (int)EnumGameType.LOL
            };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// Unlike JoinRoom, it sends no room name or password, only the team flag, the type and the
        /// game id.
        /// </summary>
        public void CreateRoom(Action<byte[]> onResult, bool isTeam, int type, Action<Exception> onException)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.CreateRoom,
                Name = "CreateRoom"
            };

            CreateRoomReq req = new CreateRoomReq()
            {
                IsTeam = isTeam,
                Type = type,
                GameId = (int)EnumGameType.LOL
            };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
