/*
 * Callback-based channel operations. Each call takes one callback that receives an Exception on
 * failure and another that receives the raw response bytes. Decoding those bytes is left to the
 * caller.
 */
using System;
using FenneNia.Domain.Interfaces;

namespace FenneNia.TvStation.Interfaces
{
    public interface ITvStationService : IService
    {
        void GetAnchorChannelArgs(Action<Exception> onException, Action<byte[]> onResult);
        void JoinAnchorChannelArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult);
        void QuitAnchorChannelArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult);
        void DissolveAnchorArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// This call takes a status value rather than the channel id that the other channel calls
        /// use.
        /// </summary>
        void SetTvChannelStatusStopArgs(int status, Action<Exception> onException, Action<byte[]> onResult);
        void SendAnchorMsgArgs(string text, Action<Exception> onException, Action<byte[]> onResult);
        void GetAnchorChannelNumberArgs(int channelId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
