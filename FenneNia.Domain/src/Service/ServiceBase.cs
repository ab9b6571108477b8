/*
 * Holds the signed-in user id and turns a command plus a body into an RpcRequest, serializes it,
 * wraps the bytes in a Request with the caller's callbacks and passes that to Tcp.SendRequest.
 * Init has to be called before any service method so the header carries the right user id.
 */
using HPSocketCS;
using FenneNia.Domain.Models;
using FenneNia.NetCore;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.SocketClient;
using FenneNia.NetCore.Utils;

namespace FenneNia.Domain.Service
{
    public static class ServiceBase
    {
        /// <summary>
        /// Until Init runs this keeps the default 0, and every request header carries 0 as Uid.
        /// </summary>
        private static long _uid;

        #region 初始化服务

        /// <summary>
        /// 初始化服务
        /// </summary>
        public static void Init(long uid)
        {
            _uid = uid;
        }

        #endregion

        #region 发送请求

        public static void SendRequest(CommandModel cmd, IMessage body, System.Action<System.Exception> onException,
            System.Action<byte[]> onResult)
        {
            // The same reqId is written into both the header and the Request object, so both have
            // to come from this one call.
            int reqId = Tcp.NextRequestSeqId();
            var request = new RpcRequest<IMessage>()
            {
                Header = new ReqHeader()
                {
                    Checkbit = (byte) ReqStatus.PacketCheckByte,
                    Uid = _uid,
                    RequestId = reqId,
                    CommandId = cmd.Id
                },
                Body = body
            };

            // The body is serialized inside the request here, so the caller's message object is
            // not kept by reference in what is sent.
            byte[] bytes = request.Serialize();
            // Tcp.ConnectionId is read at send time, so the request is tied to whichever
            // connection is current when this line runs; cmd.Name travels only here, not in the
            // header.
            var req = new Request(reqId, Tcp.ConnectionId.ToInt64(), cmd.Name, DateEx.UtcNow, true, 10000, bytes,
                onException, onResult);
            Tcp.SendRequest(req);
        }

        #endregion 发送请求
    }
}
