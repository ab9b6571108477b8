/*
 * Immutable record of one sent request: its id, bytes, send time, timeout and the two callbacks
 * that TcpSocketClient uses to finish it.
 */
using System;

namespace FenneNia.NetCore
{
    /// <summary>
    /// 一个等待应答的请求
    /// </summary>
    public class Request
    {
        public Request(int requestId, long connectionId, string name, DateTime time, bool needResponse, int timeout,
            byte[] data, Action<Exception> onException, Action<byte[]> onResult)
        {
            RequestId = requestId;
            Name = name;
            // TcpSocketClient compares Time with DateTime.UtcNow and reads Timeout as
            // milliseconds, so Time should be UTC.
            Time = time;
            NeedResponse = needResponse;
            Timeout = timeout;
            Data = data;
            OnException = onException;
            OnResult = onResult;
        }

        public int RequestId { get; }
        public string Name { get; }
        public DateTime Time { get; }
        public bool NeedResponse { get; }
        public int Timeout { get; }
        public byte[] Data { get; }
        public Action<Exception> OnException { get; }
        public Action<byte[]> OnResult { get; }
    }
}
