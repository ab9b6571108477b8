/*
 * Drives the game-account binding screen. On construction it asks the service for any existing
 * binding. One command then either binds the typed account or unbinds the stored one, each after a
 * confirmation dialog. The button text doubles as the mode flag and is compared against StrBinding
 * and StrUnbound; the response handlers flip it together with the text-box lock and the stored
 * bind id. Each response arrives as raw bytes: a header is read first, and its code of 200 decides
 * whether the body is parsed as the expected reply or as an RpcError.
 */
using System;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Services;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;

namespace FenneNia.Hearthstone.ViewModels
{
    /// <summary>
    /// ID绑定界面
    /// </summary>
    internal class RelaAccountViewModel : BindableBase
    {
        #region Constructors

        public RelaAccountViewModel()
        {
            _bindingAccountService = new RelaAccountService();

            RelaAccountCmd = new RelayCommand(RelaAccountInvoke);
            GetBindAccountCmd = new RelayCommand(GetBindAccountInvoke);

            // Runs the lookup at once so the view opens showing any existing binding; until the
            // response arrives the screen stays in bind mode.
            GetBindAccountCmd.Execute(null);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// 绑定ID Btn
        /// </summary>
        public ICommand RelaAccountCmd { get; set; }

        /// <summary>
        /// 获取绑定ID Btn
        /// </summary>
        public ICommand GetBindAccountCmd { get; set; }

        public string BattleAccount
        {
            get { return _battleAccount; }
            set { SetProperty(ref _battleAccount, value); }
        }

        public string BindingBtnText
        {
            get { return _bindingBtnText; }
            set { SetProperty(ref _bindingBtnText, value); }
        }

        public bool IsBtnEnable
        {
            get { return _isBtnEnable; }
            set { SetProperty(ref _isBtnEnable, value); }
        }

        public bool IsTextEnable
        {
            get { return _isTextEnable; }
            set { SetProperty(ref _isTextEnable, value); }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// 获取游戏绑定账号
        /// </summary>
        private void GetBindAccountInvoke()
        {
            // Exceptions are only logged, so the button and text-box state stay as they were.
            _bindingAccountService.GetBindAccountReq(ex =>
            {
                OnExceptionAction(ex.Message);
                return;
            }, GetBindAccountResp);
        }

        /// <summary>
        /// 游戏ID绑定
        /// </summary>
        private void RelaAccountInvoke()
        {
            // Bind mode needs a non-empty account, and with an empty one nothing happens; button
            // text matching neither constant also falls through without any action.
            if (string.Equals(_bindingBtnText, StrBinding) && !string.IsNullOrEmpty(BattleAccount))
            {
                string msg = string.Format("检测到您的游戏ID为“{0}”，确认绑定吗？", BattleAccount);

                // The dialog is queued on the UI dispatcher, and the request is sent from inside
                // it only after OkYes, so cancelling sends nothing.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBoxResult result =
                        MetroMessageBox.Show("绑定确认", msg, MetroMessageBoxButton.OkCancel, MetroMessageBoxDefaultButton.OkYes);

                    if (result == MetroMessageBoxResult.OkYes)
                    {
                        _bindingAccountService.BindingAccountReq(BattleAccount,
                            ex =>
                            {
                                OnExceptionAction(ex.Message);
                                return;
                            }, BindingAccountResp);
                    }
                }));
            }
            else if (string.Equals(_bindingBtnText, StrUnbound))
            {
                string msg = string.Format("确认解除“{0}”与平台的绑定吗？", BattleAccount);

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBoxResult result =
                        MetroMessageBox.Show("解绑确认", msg, MetroMessageBoxButton.OkCancel, MetroMessageBoxDefaultButton.OkYes);

                    if (result == MetroMessageBoxResult.OkYes)
                    {
                        // Sends the id saved by an earlier successful bind or lookup; it is 0 if
                        // neither has succeeded.
                        _bindingAccountService.UnbounAccountReq(_bindAccountId,
                            ex =>
                            {
                                OnExceptionAction(ex.Message);
                                return;
                            },
                            UnboundAccountResp);
                    }
                }));
            }
        }

        /// <summary>
        /// 绑定ID响应
        /// </summary>
        /// <param name="bytes"></param>
        private void BindingAccountResp(byte[] bytes)
        {
            // The header is read from a fixed slice of the buffer, and the whole buffer is then
            // deserialized for the body.
            byte[] headerBuffBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffBytes);
            if (header.Code == 200)
            {
                var response = new RpcRespone<BindGameAccountInfoArgsResp>();
                response.Deserialize(ref bytes);

                // A 200 header only means the call went through; the body carries its own code,
                // and only a 200 there counts as bound.
                if (response.Body.Code == 200)
                {
                    // Saving the id here is what later lets the unbind path address this binding.
                    _bindAccountId = response.Body.BindId;
                    BindingBtnText = StrUnbound;
                    IsTextEnable = false;

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MetroMessageBox.Show("绑定成功", "绑定成功，选择相应模式并点击“开始战斗”进入游戏吧， 期待您获得良好的游戏体验！");
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MetroMessageBox.Show("绑定失败", "您的绑定没有成功，可能的原因如下：\n" +
                            "1.ID已经被其他账号绑定过\n" +
                            "2.游戏ID不存在\n" +
                            "3.如果是其他原因，请联系客服");
                    }));
                }
                return;
            }

            // For a non-200 header the body is parsed as an RpcError, then logged and shown to the
            // user.
            var packet = new RpcRespone<RpcError>();
            packet.Deserialize(ref bytes);
            Loger.ErrorFormat("(Hs)Binding Account Failed. {0}", packet.Body.ErrorMsg);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MetroMessageBox.Show("绑定确认", packet.Body.ErrorMsg);
            }));

        }

        /// <summary>
        /// 解除绑定 响应
        /// </summary>
        /// <param name="bytes"></param>
        private void UnboundAccountResp(byte[] bytes)
        {
            byte[] headerBuffBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffBytes);
            if (header.Code == 200)
            {
                // Success puts the screen back into bind mode with an empty, editable account
                // field.
                BindingBtnText = StrBinding;
                BattleAccount = string.Empty;
                IsTextEnable = true;
            }
            else
            {
                // Failure is only logged; no dialog appears and the screen stays in unbind mode.
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Unbound Account Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 获取绑定ID响应
        /// </summary>
        /// <param name="bytes"></param>
        private void GetBindAccountResp(byte[] bytes)
        {
            byte[] headerBuffBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBuffBytes);

            if (header.Code == 200)
            {
                var response = new RpcRespone<GetGameBindInfoResp>();
                response.Deserialize(ref bytes);

                // A missing body or an empty list means there is no binding, so the method returns
                // and the default bind-mode state remains.
                if (response.Body == null || response.Body.GameBindInfos == null || response.Body.GameBindInfos.Count == 0 || response.Body.GameBindInfos[0] == null)
                {
                    return;
                }

                // Only the first entry is used, and an empty nickname is treated as not bound.
                string accountName = response.Body.GameBindInfos[0].GameNickName;

                if (!string.IsNullOrEmpty(accountName))
                {
                    _bindAccountId = response.Body.GameBindInfos[0].Id;
                    BattleAccount = accountName;
                    BindingBtnText = StrUnbound;
                    IsTextEnable = false;
                }
            }
            else
            {
                // A failed lookup forces the screen into bind mode and clears the account before
                // the error is logged.
                BindingBtnText = StrBinding;
                IsTextEnable = true;
                BattleAccount = string.Empty;
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Get Binding Account Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 获取绑定ID异常响应
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // All three requests share this error callback, and it only logs.
            Loger.ErrorFormat("(Hs)Get Match Models Exception. {0}", message);
        }
        #endregion Methods

        #region Fields

        /// <summary>
        /// These constants are both the button text and the mode checked in RelaAccountInvoke, so
        /// changing one changes which branch runs.
        /// </summary>
        private const string StrBinding = "绑定";

        private const string StrUnbound = "解绑";

        private string _battleAccount;

        private long _bindAccountId;

        /// <summary>
        /// Starts equal to StrBinding, so the screen opens in bind mode.
        /// </summary>
        private string _bindingBtnText = "绑定";

        private readonly IRelaAccountService _bindingAccountService;

        private bool _isBtnEnable = true;

        private bool _isTextEnable = true;
        #endregion Fields
    }
}
