/*
 * Callback-based contract for fetching the latest races, returned as raw bytes, with errors sent
 * to onException.
 */
using FenneNia.Domain.Interfaces;
using System;

namespace FenneNia.Race.Interfaces
{
    public interface IHotRaceService : IService
    {
        /// <summary>
        ///  获取最新比赛
        /// </summary>
        /// <returns></returns>
        void GetHotRaceList(Action<Exception> onException, Action<byte[]> onResult);
    }
}
