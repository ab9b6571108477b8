/*
 * Requests the referee's past LOL orders. It builds a command with the history-list id and a
 * request that carries only the game id, then passes both to ServiceBase.SendRequest. The reply
 * reaches onResult as raw bytes, so the caller must decode it.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOLReferee.Interfaces;

namespace FenneNia.LOLReferee.Services
{
    public class HistoryOrdersService : IHistoryOrdersService, IService
    {
        /// <summary>
        /// Text name sent in the command next to the numeric id.
        /// </summary>
        public const string StrGetRefereeOrders = "Get Referee History Orders";

        public void GetRefreeOrderList(Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.GetRefereeHistoryOrderList,
                Name = StrGetRefereeOrders
            };

            GetHistoryOrderListReq req = new GetHistoryOrderListReq { GameId = (int)EnumGameType.LOL };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
