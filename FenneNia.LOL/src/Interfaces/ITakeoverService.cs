/*
 * Declares in-match calls for team chat, sending gift rewards and reading the gift configuration.
 * Each call takes both an onException and an onResult callback.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 母版操作方法
    /// </summary>
    public interface ITakeoverService
    {
        /// <summary>
        /// 发送消息,提供对战结果录入页面
        /// </summary>
        /// <param name="matchId"></param>
        /// <param name="content"></param>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        void SendMessageReq(string matchId, int teamId, string content, Action<Exception> onException, Action<byte[]> onResult);
        void SendRewardGiftReq(string matchId, long giftId, int giftNumber, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// Needs no match id, unlike the two send calls.
        /// </summary>
        void GetRewardGiftConfig(Action<Exception> onException, Action<byte[]> onResult);
    }
}
