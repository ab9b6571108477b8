/*
 * Static facade over the single connection in Utils.SocketClient.Tcp. It forwards connecting,
 * sending, sequence ids, stopping and close events, so callers need no instance.
 */
using System;
using FenneNia.NetCore.Events;

namespace FenneNia.NetCore.SocketClient
{
    /// <summary>
    /// 静态入口，指向 Utils.SocketClient.Tcp 同一个连接
    /// </summary>
    public static class Tcp
    {
        /// <summary>
        /// Looked up on each access; it always resolves to the one instance that Utils.SocketClient
        /// creates.
        /// </summary>
        private static TcpSocketClient Client => Utils.SocketClient.Tcp;

        public static IntPtr ConnectionId => Client.ConnectionId;

        public static bool IsStarted => Client.IsStarted;

        public static bool IsInitiative
        {
            get => Client.IsInitiative;
            set => Client.IsInitiative = value;
        }

        /// <summary>
        /// Adding or removing a handler here changes the shared client's event directly.
        /// </summary>
        public static event EventHandler<SocketCloseEventArgs> OnSocketCloseEvent
        {
            add => Client.OnSocketCloseEvent += value;
            remove => Client.OnSocketCloseEvent -= value;
        }

        public static int NextRequestSeqId() => Client.NextRequestSeqId();

        public static bool Connetion(string address, ushort port, bool async) => Client.Connetion(address, port, async);

        public static void SendRequest(Request request) => Client.SendRequest(request);

        public static void Stop() => Client.Stop();
    }
}
