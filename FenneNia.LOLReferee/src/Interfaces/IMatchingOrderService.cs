/*
 * Declares requests to list and take over matching orders and to create or join a room, each
 * answering through a byte callback or an exception callback; JoinRoom and CreateRoom take
 * onResult first.
 */
using System;

namespace FenneNia.LOLReferee.Interfaces
{
    /// <summary>
    /// 撮合订单服务
    /// </summary>
    public interface IMatchingOrderService
    {
        void GetMatchingOrderList(int count, int random, Action<Exception> onException, Action<byte[]> onResult);

        void TakeoverMatchingOrder(string matchId, Action<Exception> onException, Action<byte[]> onResult);

        void JoinRoom(Action<byte[]> onResult, string roomName, string pwd, bool isTeam, int type, Action<Exception> onException);

        void CreateRoom(Action<byte[]> onResult, bool isTeam, int type, Action<Exception> onException);
    }
}
