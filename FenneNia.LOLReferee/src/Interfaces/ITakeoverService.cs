/*
 * Declares requests to report a completed takeover and to send a message to a team in a match,
 * both answering by callback.
 */
using System;

namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 接管服务
    /// </summary>
    public interface ITakeoverService
    {
        void TakeoverCompletedReq(long orderId, string matchId, Action<Exception> onException, Action<byte[]> onResult);

        void SendMessageReq(string matchId, int teamId, string content, Action<Exception> onException, Action<byte[]> onResult);
    }
}
