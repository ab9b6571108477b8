/*
 * Declares callback-based order calls; each takes an exception handler and a handler that receives
 * the raw response bytes, which callers parse themselves.
 */
using System;

namespace FenneNia.TvGreetings.Interfaces
{
    /// <summary>
    /// 接待订单服务
    /// </summary>
    public interface IOrderService
    {
        void GetOrder(long orderId, Action<Exception> onException, Action<byte[]> onResult);

        void CreateChannel(long channelId, Action<Exception> onException, Action<byte[]> onResult);

        void GetRefereeOrderList(Action<Exception> onException, Action<byte[]> onResult);
    }
}
