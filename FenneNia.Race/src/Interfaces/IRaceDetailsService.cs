/*
 * Callback-based contract for one race's detail pages, keyed by raceId: its rules and its
 * registration list. Registrations are split into a team call and an individual call. Each call
 * returns raw bytes to onResult and reports errors through onException.
 */
using FenneNia.Domain.Interfaces;
using System;

namespace FenneNia.Race.Interfaces
{
    public interface IRaceDetailsService : IService
    {
        /// <summary>
        /// 赛事详情的规则
        /// </summary>
        /// <param name="raceId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        void GetRaceDetailsRule(long raceId, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// 赛事详情之查看报名  team
        /// </summary>
        /// <param name="raceId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        void GetViewRegistration(long raceId, Action<Exception> onException, Action<byte[]> onResult);

        /// <summary>
        /// 赛事详情之查看报名  Individual
        /// </summary>
        /// <param name="raceId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        void GetViewIndividualRegistration(long raceId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
