/*
 * Contract of the reception service: ask for a host (200) and cancel the request (203).
 */
using System;

namespace FenneNia.Client.Interfaces
{
    /// <summary>
    /// 主播接待Service接口
    /// </summary>
    public interface ITvGreetingService
    {
        void ReleaseReception(long userId, Action<Exception> onException, Action<byte[]> onResult);

        void UserCancelRefereeRequest(long userId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
