/*
 * 好友请求气泡：同意或拒绝一条好友申请（ImService.HandleAddBuddyRequest，1 同意，0 拒绝）。
 */
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.IM.ViewModels
{
    public class AddBuddyBallonViewModel : BindableBase
    {
        public AddBuddyBallonViewModel(NotifyHandleBuddyResp request)
        {
            Request = request;
            // Both commands call the same handler and differ only in the status code sent; neither
            // has a can-execute condition.
            ApprovedCmd = new RelayCommand(() => HandleAddBuddy(1));
            RejectedCmd = new RelayCommand(() => HandleAddBuddy(0));
        }

        public NotifyHandleBuddyResp Request { get; set; }

        public ICommand ApprovedCmd { get; set; }

        public ICommand RejectedCmd { get; set; }

        private void HandleAddBuddy(int status)
        {
            // Request must be set before either command runs, because its ApplyId is read here.
            // Request errors are only logged, and the reply goes to HandleAddBuddyRespAction.
            ImService.HandleAddBuddyRequest(Request.ApplyId, status,
                ex => { Loger.ErrorFormat("(IM)Handle Add Buddy Exception. {0}", ex.Message); }, HandleAddBuddyRespAction);
        }

        private void HandleAddBuddyRespAction(byte[] bytes)
        {
            // The header is read from a slice of the reply, while an error body is read from the
            // full bytes.
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buffer);
            // A successful reply needs nothing more here; only a failure is acted on, by logging
            // the server's message.
            if (header.Code != (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(IM)Handle Add Buddy Error {0}", packet.Body.ErrorMsg);
            }
        }
    }
}
