/*
 * Declares fetching the referee's order history; results arrive as bytes and failures through
 * onException.
 */
using System;

namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 历史订单服务
    /// </summary>
    public interface IHistoryOrdersService
    {
        void GetRefreeOrderList(Action<Exception> onException, Action<byte[]> onResult);
    }
}
