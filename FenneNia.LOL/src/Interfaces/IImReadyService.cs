/*
 * Declares one call that confirms readiness for a match with a status code.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 准备界面的操作方法
    /// </summary>
    public interface IImReadyService
    {
        void ConfirmReady(Action<byte[]> onResult, string matchId, int status);
    }
}
