/*
 * Service contract for race creation: loading creation options for a game, submitting a new race
 * and fetching a race's details. Each call is callback-based. Failures go to onException, and the
 * raw response bytes go to onResult for the caller to decode.
 */
using FenneNia.Domain.Interfaces;
using System;
using System.Collections.Generic;
using FenneNia.Race.Models;

namespace FenneNia.Race.Interfaces
{
    public interface ICreateRaceService : IService
    {
        /// <summary>
        ///  获取赛事参合队伍 比赛形式 价格类型
        /// </summary>
        /// <returns></returns>
        void GetConfigs(int gameId, Action<Exception> onException, Action<byte[]> onResult);

        /// <summary>
        /// 创建赛事
        /// </summary>
        /// <returns></returns>
        void CreateRace(int gameId, int areaId, long createMatchUserId, int matchModel,
            string matchName, string matchPwd,byte contestType, byte wealthNumberType,
            double wealthNumber, string enrollBeginTime, string enrollEndTime,
            int enrollType, int enrollTeamCount, int boCount, int juIntervalTime, int enrollFeeType,
            List<MatchAgenda> matchAgendaList, Action<Exception> onException, Action<byte[]> onResult);

        /// <summary>
        /// 赛事详情
        /// </summary>
        void GetRaceDetails(long raceId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
