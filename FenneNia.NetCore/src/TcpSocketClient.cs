/*
 * Server connection that cuts received bytes into frames, each prefixed with a uint32 length. A
 * frame whose request id matches a pending request goes to that request's OnResult on the thread
 * pool; any other frame is raised as a push. A 100 ms timer fails requests past their timeout, and
 * a close fails all requests still pending. Every path calls TryRemove before the callback, so
 * each request finishes at most once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenneNia.NetCore.Events;
using HPSocketCS;

namespace FenneNia.NetCore
{
    /// <summary>
    /// 与游戏服务器的TCP连接：每个数据包前加 uint32 长度；按请求号把应答交给等待的请求，
    /// 其余数据包作为推送抛出；超时或断开时等待中的请求以异常结束
    /// </summary>
    public class TcpSocketClient : TcpClient
    {
        private readonly ConcurrentDictionary<int, Request> _pending = new ConcurrentDictionary<int, Request>();
        private readonly List<byte> _received = new List<byte>();
        private readonly Timer _timeoutTimer;
        private int _requestSeqId;

        public event EventHandler<MessageReceivedEventArgs> OnReceivedUnKnowMsgEvent;
        public event EventHandler<SocketCloseEventArgs> OnSocketCloseEvent;

        public TcpSocketClient()
        {
            OnReceive += OnReceiveHandler;
            OnClose += OnCloseHandler;
            // Fires every 100 ms from the start, so a timeout can be noticed up to about 100 ms
            // late.
            _timeoutTimer = new Timer(_ => CheckTimeout(), null, 100, 100);
        }

        /// <summary>
        /// 是否主动断开（断开事件带出）
        /// </summary>
        public bool IsInitiative { get; set; }

        public int NextRequestSeqId()
        {
            int id;
            // Zero is skipped because Dispatch treats request id 0 as a push; after wrapping past
            // int.MaxValue, ids run negative up to -1 and then jump to 1.
            while ((id = Interlocked.Increment(ref _requestSeqId)) == 0)
            {
            }
            return id;
        }

        public bool Connetion(string address, ushort port, bool async)
        {
            lock (_received)
            {
                // Drops leftover bytes of a partial frame from an earlier connection, so they are
                // not joined to new data.
                _received.Clear();
            }
            IsInitiative = false;
            return Connect(address, port, async);
        }

        public void SendRequest(Request request)
        {
            // Registered before sending so that an immediate reply is found; a request that needs
            // no reply gets no failure callback when Send fails.
            if (request.NeedResponse)
                _pending[request.RequestId] = request;
            var frame = new byte[4 + request.Data.Length];
            BitConverter.GetBytes((uint)request.Data.Length).CopyTo(frame, 0);
            request.Data.CopyTo(frame, 4);
            if (!Send(frame, frame.Length) && _pending.TryRemove(request.RequestId, out _))
                request.OnException?.Invoke(new IOException("Not connected: " + request.Name));
        }

        private HandleResult OnReceiveHandler(TcpClient sender, byte[] bytes)
        {
            var packets = new List<byte[]>();
            lock (_received)
            {
                _received.AddRange(bytes);
                while (_received.Count >= 4)
                {
                    int length = (int)BitConverter.ToUInt32(_received.Take(4).ToArray(), 0);
                    // Example: a buffer holding 0A 00 00 00 plus six bytes has 10 < 14 bytes, so
                    // it waits for four more.
                    if (_received.Count < 4 + length)
                        break;
                    packets.Add(_received.Skip(4).Take(length).ToArray());
                    _received.RemoveRange(0, 4 + length);
                }
            }
            // Dispatched outside the lock, so callbacks and push handlers never run while the
            // buffer is held.
            foreach (var packet in packets)
                Dispatch(packet);
            return HandleResult.Ok;
        }

        private void Dispatch(byte[] packet)
        {
            // Offset 8 is the 4-byte header-length prefix plus RequestId's offset of 4 inside the
            // header; packets under 12 bytes count as pushes.
            int requestId = packet.Length >= 12 ? BitConverter.ToInt32(packet, 8) : 0;
            if (requestId != 0 && _pending.TryRemove(requestId, out var request))
            {
                Task.Run(() => request.OnResult?.Invoke(packet));
                return;
            }
            OnReceivedUnKnowMsgEvent?.Invoke(this, new MessageReceivedEventArgs { Bytes = packet });
        }

        private HandleResult OnCloseHandler(TcpClient sender, int errorCode)
        {
            foreach (var id in _pending.Keys.ToList())
            {
                if (_pending.TryRemove(id, out var request))
                    request.OnException?.Invoke(new IOException("Connection closed: " + request.Name));
            }
            // Pending requests are failed before listeners hear of the close.
            OnSocketCloseEvent?.Invoke(this, new SocketCloseEventArgs { IsInitiative = IsInitiative, ErrorCode = errorCode });
            return HandleResult.Ok;
        }

        private void CheckTimeout()
        {
            var now = DateTime.UtcNow;
            // A request fails once more than Timeout ms have passed since Time: with Timeout 5000
            // it fails on the first tick after 5 s.
            foreach (var request in _pending.Values.Where(r => (now - r.Time).TotalMilliseconds > r.Timeout).ToList())
            {
                if (_pending.TryRemove(request.RequestId, out _))
                    request.OnException?.Invoke(new TimeoutException(request.Name));
            }
        }
    }
}
