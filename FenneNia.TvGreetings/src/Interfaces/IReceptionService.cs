/*
 * Declares one reception-order request that reports failure or the raw response bytes through
 * callbacks.
 */
using System;

namespace FenneNia.TvGreetings.Interfaces
{
    /// <summary>
    /// 接待服务
    /// </summary>
    public interface IReceptionService
    {
        void GetReceptionOrders(long gameId, long count, int matchRandomType, long urlType, Action<Exception> onException, Action<byte[]> onResult);
    }
}
