/*
 * Builds and sends the server requests used when a user sets up a new race: fetching a game's
 * configuration options, fetching an existing race's details, and submitting the creation. Each
 * public method pairs a CommandModel with a request object. The CommandModel holds a CommandID
 * value cast to short and one of the label constants. The method hands both, plus the caller's two
 * callbacks, to ServiceBase.SendRequest. The class keeps no state between calls, so the methods
 * can be called in any order. Results come back only as raw bytes through onResult, and decoding
 * them is left to the caller.
 */
using FenneNia.Domain.Entity.Race;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.RequestStr;
using System;
using System.Collections.Generic;

namespace FenneNia.Race.Services
{
    public class CreateRaceService : ICreateRaceService
    {
        #region "private/constant/strfield"
        /// <summary>
        /// Labels sent as the Name of each CommandModel next to its numeric id; each public method
        /// uses exactly one of them.
        /// </summary>
        private const string StrRaceConfig = "Get Race Config";
        private const string StrSubmitCreateRace = "Submit Create Race";
        private const string StrRaceDeails = "Get Race Deails";
        #endregion

        #region FUN: CreateRace
        /// <summary>
        /// Copies the five scheduling fields of each MatchAgenda into a new MatchAgendaEntity,
        /// keeping the list order, so the create request carries entity objects rather than the
        /// caller's models. An empty list yields an empty list. A null list makes the foreach throw
        /// NullReferenceException while CreateRace is still building its request.
        /// </summary>
        private List<MatchAgendaEntity> ConvertObject(List<MatchAgenda> lstAgendas)
        {
            var result = new List<MatchAgendaEntity>();
            MatchAgendaEntity ageInfo;
            foreach (var ageItem in lstAgendas)
            {
                ageInfo = new MatchAgendaEntity
                {
                    MatchStage = ageItem.MatchStage,
                    BoCount = ageItem.BoCount,
                    BeginTime = ageItem.BeginTime,
                    IntervalTime = ageItem.IntervalTime,
                    IntervalType = ageItem.IntervalType,
                };
                result.Add(ageInfo);
            }
            return result;
        }

        public void GetConfigs(int gameId, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel commandModel = new CommandModel
            {
                Id = (short)CommandID.ACMD_REQ_GET_MATCH_CONFIG,
                Name = StrRaceConfig
            };
            GetRaceConfigsReq getRaceConfigsReq = new GetRaceConfigsReq
            {
                GameId = gameId
            };
            ServiceBase.SendRequest(commandModel, getRaceConfigsReq, onException, onResult);
        }

        /// <summary>
        /// Same request shape as GetConfigs, but keyed by the race id, which the request stores in
        /// its MatchId field.
        /// </summary>
        public void GetRaceDetails(long raceId, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel commandModel = new CommandModel
            {
                Id = (short)CommandID.ACMD_REQ_GET_MATCH_DETAIL,
                Name = StrRaceDeails
            };
            RaceDetailsReq raceDetailsReq = new RaceDetailsReq
            {
                MatchId = raceId
            };
            ServiceBase.SendRequest(commandModel, raceDetailsReq, onException, onResult);
        }

        /// <summary>
        /// Every argument is copied one-for-one into a CreateRaceReq, and nothing is checked here.
        /// Only the agenda list is converted, so the enrollment times stay as the caller's strings
        /// and all counts and fees go out exactly as given.
        /// </summary>
        public void CreateRace(int gameId, int areaId,long createMatchUserId, int matchModel, string matchName, string matchPwd, byte contestType,
            byte wealthNumberType, double wealthNumber, string enrollBeginTime, string enrollEndTime, int enrollType, int enrollTeamCount, 
            int boCount, int juIntervalTime, int enrollFeeType, List<MatchAgenda> matchAgendaList, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel commandModel = new CommandModel
            {
                Id = (short)CommandID.ACMD_REQ_CREATE_MATCH_V2,
                Name = StrSubmitCreateRace
            };
            CreateRaceReq reqData = new CreateRaceReq
            {
                GameId = gameId,
                AreaId = areaId,
                CreateMatchUserId = createMatchUserId,
                MatchModel = matchModel,
                MatchName = matchName,
                MatchPwd = matchPwd,
                ContestType = contestType,
                WealthNumberType = wealthNumberType,
                WealthNumber = wealthNumber,
                EnrollBeginTime = enrollBeginTime,
                EnrollEndTime = enrollEndTime,
                EnrollType = enrollType,
                EnrollTeamCount = enrollTeamCount,
                BoCount = boCount,
                JuIntervalTime = juIntervalTime,
                EnrollFeeType = enrollFeeType,
                MatchAgendaList = ConvertObject(matchAgendaList)
            };
            // An exception thrown by ConvertObject reaches the caller directly rather than
            // onException, because it happens before SendRequest is called.
            ServiceBase.SendRequest(commandModel, reqData, onException, onResult);
        }
        #endregion
    }
}
