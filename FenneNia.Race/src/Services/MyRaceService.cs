/*
 * Fetches data about one player's own races: every race the player is in, the data for entering
 * one stage against a given opponent, and the details of a single battle report. Each method
 * builds a CommandModel from a CommandID and a label constant, and fills a request object from its
 * arguments. It then passes both, with the callbacks, to ServiceBase.SendRequest. No state is
 * kept, so the calls are independent of each other and may run in any order.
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
    class MyRaceService : IMyRaceService
    {
        #region 'private/constant/return
        public const string StrGetMyWholeRace = "Get My Whole Race";
        public const string StrGetMyRaceStage = "Get My Race Stage";
        public const string StrGetMyRaceReportDetails = "Get My Race Report Details";
        #endregion

        #region FUN: GetMyWholeRaceList

        public void GetMyWholeRaceList(long userId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_GET_MATCHLIST_BYUSERID,
                Name = StrGetMyWholeRace
            };
            var getMyWholeRaceReq = new GetMyWholeRaceReq {UserId = userId};

            ServiceBase.SendRequest(commandModel, getMyWholeRaceReq, onException, onResult);
        }

        #endregion

        #region FUN GetMyRaceStage

        /// <summary>
        /// The stage id goes into AgendaId, and the caller's own team and the opponent go into
        /// TeamA and TeamB in that order. Swapping the two team arguments therefore swaps the sides
        /// in the request.
        /// </summary>
        public void GetMyRaceStage(long userId, long stageId, long myTeamId, long enemyTeamId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_REQ_GET_ENTER_MATCH_DATA,
                Name = StrGetMyRaceStage
            };
            var getMyRaceStageReq = new GetMyRaceStageReq
            {
                UserId = userId,
                AgendaId = stageId,
                TeamA = myTeamId,
                TeamB = enemyTeamId
            };
            ServiceBase.SendRequest(commandModel, getMyRaceStageReq, onException, onResult);
        }
        #endregion


        /// <summary>
        /// The player id is stored as UserId and the round id as BattleId.
        /// </summary>
        public void GetMyRaceReportDetails(long playerId, long roundId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var commandModel = new CommandModel
            {
                Id = (short) CommandID.ACMD_GET_MATCH_REPORT_DETAIL,
                Name = StrGetMyRaceReportDetails
            };
            var getMyRaceReportDetailsReq = new GetMyRaceReportDetailsReq
            {
                UserId = playerId,
                BattleId = roundId
            };
            ServiceBase.SendRequest(commandModel, getMyRaceReportDetailsReq, onException, onResult);
        }
    }
}
