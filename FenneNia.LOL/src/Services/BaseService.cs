/*
 * Wraps a request body in an RpcRequest with a fresh request id and the current user's Uid,
 * serializes it and passes it to the shared TCP client along with the caller's result callback.
 * Failures reported through the send's exception callback are shown in a message box and logged. A
 * throw from the send call itself is reported the same way.
 */
using System;
using HPSocketCS;
using Newtonsoft.Json.Linq;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.LOL.Common;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.NetCore;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOL.Services
{
    public class BaseService
    {
        /// <summary>
        /// Holds the text of the last failure from either failure path of SendRequest.
        /// </summary>
        public string ErrorDescription { get; set; }
        public void InvokeExceptionAction(string message)
        {
            ErrorDescription = message;
            iMessageBox.Show(ErrorDescription);
            Loger.Info("(LOL)BaseService.SendRequest(" + ErrorDescription + ")");
        }
        public void SendRequest(GameMessageReqBase mrb, short ct, Action<byte[]> onResult, string requestName)
        {
            Loger.Info("(LOL)BaseService.SendRequest(" + requestName + ")");
            // The same id goes into the header and into the Request wrapper.
            var reqId = SocketClient.Tcp.NextRequestSeqId();
            var req = new RpcRequest<GameMessageReqBase>()
            {
                Header = new ReqHeader()
                {
                    Checkbit = 0x1f,
                    Uid = UserInfo.Uid,
                    RequestId = reqId,
                    CommandId = ct,
                },
                Body = mrb
            };

            // Every request sent this way carries GameId 1, whatever the caller set.
            mrb.GameId = 1;
            var bytes = req.Serialize();
            try
            {
                SocketClient.Tcp.SendRequest(new Request(reqId, ((TcpClient)SocketClient.Tcp).ConnectionId.ToInt64(), requestName, DateEx.UtcNow, true, 10000, bytes, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, onResult));
            }
            catch (Exception ex)
            {
                // A throw here is reported like a failure from the exception callback.
                InvokeExceptionAction(ex.Message);
            }
        }
    }
}
