/*
 * Requests the list of hot races from the server. The class has no access modifier and so is
 * internal to its assembly. Its one method sends a CommandModel carrying the hot-race id and
 * label, together with an empty GetHotRaceReq, through ServiceBase.SendRequest.
 */
using FenneNia.Domain.Entity.Race;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Race.Interfaces;
using FenneNia.RequestStr;
using System;

namespace FenneNia.Race.Services
{
    class HotRaceService : IHotRaceService
    {
        #region 'private/constant/return

        public const string StrGetHotRace = "Get Hot Race";
        #endregion

        #region FUN: GetHotRaceList

        public void GetHotRaceList(Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_MATCH_HOT,
                Name = StrGetHotRace
            };
            var getHotRaceReq = new GetHotRaceReq();
            ServiceBase.SendRequest(commandModel, getHotRaceReq, onException, onResult);
        }
        #endregion
    }
}
