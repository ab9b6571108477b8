/*
 * Event data for the connection's notifications: the raw bytes of a pushed packet, or whether a
 * close was initiated locally plus its error code.
 */
using System;

namespace FenneNia.NetCore.Events
{
    /// <summary>
    /// 收到一个没有请求认领的数据包（服务器推送）
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public byte[] Bytes { get; set; }
    }

    public class SocketCloseEventArgs : EventArgs
    {
        /// <summary>
        /// 是否主动断开
        /// </summary>
        public bool IsInitiative { get; set; }

        public int ErrorCode { get; set; }
    }
}
