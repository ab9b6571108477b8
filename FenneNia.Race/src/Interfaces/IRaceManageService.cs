/*
 * Callback-based contract for fetching the races a player manages, as raw bytes.
 */
using FenneNia.Domain.Interfaces;
using System;

namespace FenneNia.Race.Interfaces
{
    public interface IRaceManageService : IService
    {
        void GetRaceManageList(long playerId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
