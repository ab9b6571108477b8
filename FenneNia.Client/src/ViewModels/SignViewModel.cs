/*
 * Backs the daily sign-in dialog. On construction it asks the server for the sign page (today's
 * status, the days signed this week and month, and the week's rewards). SignCmd signs today in;
 * a successful reply marks today as signed, takes the month count from the reply and sends
 * "SignSuccessMsg", which the main window's view model turns into Player.IsSignIn. Replies are
 * decoded like every other reply: the header first, then the typed body on code 200, else an
 * RpcError that is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using FenneNia.Client.Services;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Sign;
using FenneNia.Domain.Entity.Sign.Models;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.Client.ViewModels
{
    /// <summary>
    /// 每日签到View Model
    /// </summary>
    public class SignViewModel : BindableBase
    {
        private readonly SignService _signService = new SignService();
        private bool _signStatus;
        private int _signWeek;
        private int _signMonth;
        private List<SignWeekRewardInfo> _signWeekRewardInfos = new List<SignWeekRewardInfo>();
        private string _resultDescription;

        public SignViewModel()
        {
            SignCmd = new RelayCommand(SignInvoke, () => !SignStatus);
            LoadSignPage();
        }

        /// <summary>
        /// 签到
        /// </summary>
        public ICommand SignCmd { get; private set; }

        /// <summary>
        /// 今日是否已签到
        /// </summary>
        public bool SignStatus
        {
            get { return _signStatus; }
            set { SetProperty(ref _signStatus, value); }
        }

        /// <summary>
        /// 本周已签到天数
        /// </summary>
        public int SignWeek
        {
            get { return _signWeek; }
            set { SetProperty(ref _signWeek, value); }
        }

        /// <summary>
        /// 本月已签到天数
        /// </summary>
        public int SignMonth
        {
            get { return _signMonth; }
            set { SetProperty(ref _signMonth, value); }
        }

        /// <summary>
        /// 本周奖励
        /// </summary>
        public List<SignWeekRewardInfo> SignWeekRewardInfos
        {
            get { return _signWeekRewardInfos; }
            set { SetProperty(ref _signWeekRewardInfos, value); }
        }

        public string ResultDescription
        {
            get { return _resultDescription; }
            set { SetProperty(ref _resultDescription, value); }
        }

        private void LoadSignPage()
        {
            _signService.GetSignPage(0, ex => OnExceptionAction(ex.Message), GetSignPageRespAction);
        }

        private void SignInvoke()
        {
            _signService.UserSignWeek(0, ex => OnExceptionAction(ex.Message), UserSignWeekRespAction);
        }

        private void GetSignPageRespAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code != 200)
            {
                ShowError(bytes);
                return;
            }

            var result = new RpcRespone<GetSignPageResp>();
            result.Deserialize(ref bytes);
            if (result.Body == null)
            {
                return;
            }

            SignStatus = result.Body.SignStatus;
            SignWeek = result.Body.SignWeek;
            SignMonth = result.Body.SignMonth;
            SignWeekRewardInfos = result.Body.SignWeekRewardInfos ?? new List<SignWeekRewardInfo>();
        }

        private void UserSignWeekRespAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code != 200)
            {
                ShowError(bytes);
                return;
            }

            var result = new RpcRespone<UserSignWeekResp>();
            result.Deserialize(ref bytes);
            SignStatus = true;
            if (result.Body != null && result.Body.SignMonth > 0)
            {
                SignMonth = result.Body.SignMonth;
            }
            ResultDescription = "签到成功！";
            //通知主界面签到成功
            Messenger.Default.Send(ResultDescription, MessageType.SignSuccessMsg);
        }

        private void ShowError(byte[] bytes)
        {
            var result = new RpcRespone<RpcError>();
            result.Deserialize(ref bytes);
            ResultDescription = result.Body != null ? result.Body.ErrorMsg : string.Empty;
            Loger.ErrorFormat("(Client)Sign Failed. {0}", ResultDescription);
        }

        private void OnExceptionAction(string message)
        {
            ResultDescription = message;
            Loger.ErrorFormat("(Client)Sign Exception. {0}", message);
        }
    }
}
