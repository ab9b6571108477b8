/*
 * Declares one request that sets bet mode, bet gold and blackOps, answered through exception and
 * byte-array callbacks.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IOptionsSettingService : IService
    {
        void SetOptionsReq(int betMode, int betGold, int blackOps, System.Action<Exception> onException, System.Action<byte[]> onResult);
    }
}
