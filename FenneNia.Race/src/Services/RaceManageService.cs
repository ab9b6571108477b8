/*
 * Requests the list of races a player manages. The internal class's one method puts the player id
 * into RaceManageReq.UserId. It sends that request, with a CommandModel carrying the
 * player-match-list id and its label, through ServiceBase.SendRequest, and returns results only
 * through the callbacks.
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
    class RaceManageService : IRaceManageService
    {
        #region "private/constant/strfield"
        public const string StrGetRaceManage = "Get Race Manage";
        #endregion

        #region FUN: GetRaceManageList(比赛管理)
        public void GetRaceManageList(long playerId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_GET_PLAYERMATCH_LIST,
                Name = StrGetRaceManage
            };
            var raceManageReq = new RaceManageReq {UserId = playerId};

            ServiceBase.SendRequest(commandModel, raceManageReq, onException, onResult);
        }

        #endregion
    }
}
