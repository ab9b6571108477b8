/*
 * Represents one pending matching order in the referee's list, showing its countdown and letting
 * the referee take it over. A threading timer ticks the remaining seconds down and recolours the
 * countdown. Taking over sends a Get Order request. On success it stops the referee workspace's
 * current reception, writes the new channel id and stream URL into RefereeData.Player.TvInfo and
 * broadcasts a SetTvStationMsg flagged as a URL change. Failure codes each show a message box, and
 * most reset the countdown to zero.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.TvGreetings.Common;
using FenneNia.TvGreetings.Interfaces;
using FenneNia.TvGreetings.Services;
using FenneNia.UI.Controls;

namespace FenneNia.TvGreetings.ViewModels
{
    public class MatchingOrderViewModel : BindableBase
    {

        private int _lev;

        private string _headIconUrl;
        private string _bkImageUrl;
        private string _glodImageUrl;
        private string _areaName;
        private int _remainingTime;
        private Brush _remainingColor;

        /// <summary>
        /// Periodic System.Threading.Timer created by the RemainingTime setter for a positive value
        /// and disposed by its getter at zero; its callbacks run on thread-pool threads, not the UI thread.
        /// </summary>
        private Timer _matchingTime;

        private List<UserBasicInfo> _redSideUsers;

        private List<UserBasicInfo> _blueSideUsers;

        private readonly IOrderService _orderService;

        private long _userId;
        private string _userName;
        private long _createTime;
        private bool _isReceive;
        private long _refereeUserId;

        public MatchingOrderViewModel()
        {
            _orderService = new OrderService();
            TakeoverOrderCmd = new RelayCommand(TakeoverOrderInvoke);
        }
        public ICommand ShowTeamDetailsCmd { get; set; }

        public ICommand TakeoverOrderCmd { get; set; }
        public string MatchResultId { get; set; }
        public int MatchModelId { get; set; }

        public string HeadIconUrl
        {
            get { return _headIconUrl; }
            set { SetProperty(ref _headIconUrl, value); }
        }

        public string BkImageUrl
        {
            get { return _bkImageUrl; }
            set { SetProperty(ref _bkImageUrl, value); }
        }

        public string GlodImageUrl
        {
            get { return _glodImageUrl; }
            set { SetProperty(ref _glodImageUrl, value); }
        }

        public string AreaName
        {
            get { return _areaName; }
            set { SetProperty(ref _areaName, value); }
        }

        public int RemainingTime
        {
            get
            {
                // Reading the property while it is zero disposes the timer and drops the
                // reference, so any read, including those in CountdownTimer and
                // TakeoverOrderInvoke, can end the countdown.
                if (_remainingTime == 0)
                {
                    if (_matchingTime != null)
                    {
                        _matchingTime.Dispose();
                        _matchingTime = null;
                    }
                }
                return _remainingTime;
            }
            set
            {
                SetProperty(ref _remainingTime, value);
                // A positive value starts a one-second periodic timer if none exists; the first
                // tick comes one second later, and the countdown stops at zero.
                if (_matchingTime == null && value > 0)
                {
                    _matchingTime = new Timer(CountdownTimer, null, 1000, 1000);
                }
            }
        }

        public List<UserBasicInfo> RedSideUsers
        {
            get
            {
                return _redSideUsers ?? (_redSideUsers = new List<UserBasicInfo>());
            }
            set { _redSideUsers = value; }
        }

        public List<UserBasicInfo> BlueSideUsers
        {
            get
            {
                return _blueSideUsers ?? (_blueSideUsers = new List<UserBasicInfo>());
            }
            set { _blueSideUsers = value; }
        }

        public Brush RemainingColor
        {
            get { return _remainingColor; }
            set { SetProperty(ref _remainingColor, value); }
        }

        public long UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }
        public long CreateTime
        {
            get { return _createTime; }
            set { SetProperty(ref _createTime, value); }
        }
        public bool IsReceive
        {
            get { return _isReceive; }
            set { SetProperty(ref _isReceive, value); }
        }
        public long RefereeUserId
        {
            get { return _refereeUserId; }
            set { SetProperty(ref _refereeUserId, value); }
        }
        public int Lev
        {
            get { return _lev; }
            set { SetProperty(ref _lev, value); }
        }

        /// <summary>
        /// 接管订单
        /// </summary>
        private void TakeoverOrderInvoke()
        {
            // Takeover is attempted only while time remains. UserId is what is sent as the order
            // id, and failures of the call itself are only logged.
            if (RemainingTime > 0)
                _orderService.GetOrder(UserId, ex => OnExceptionAction(ex.Message), TakeoverOrderResp);
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var result = MetroMessageBox.Show("提示", "游戏已开始！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                });
            }
        }

        private void CountdownTimer(object obj)
        {
            // The decrement reads and then writes the property; the read at zero disposes the timer.
            RemainingTime -= 1;

            // Clamping keeps the shown value from going below zero; e.g. a tick at 0 gives -1,
            // which is put back to 0.
            if (RemainingTime < 0)
            {
                RemainingTime = 0;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Above 8 seconds the countdown is white, from 1 to 8 it uses the custom RGB
                // brush, and at 0 it is red; e.g. 9 is white and 8 switches to the custom brush.
                if (RemainingTime > 8)
                {
                    RemainingColor =
                        new SolidColorBrush(Colors.White);
                }
                else if (RemainingTime <= 8 && RemainingTime > 0)
                {
                    RemainingColor =
                        new SolidColorBrush(Color.FromRgb(0xF1, 0xE9, 0x46));
                }
                else if (RemainingTime == 0)
                {
                    RemainingColor =
                        new SolidColorBrush(Colors.Red);
                }
            });
        }

        /// <summary>
        /// 响应接手订单
        /// </summary>
        /// <param name="bytes"></param>
        private void TakeoverOrderResp(byte[] bytes)
        {
            // The header decides the branch. Only code 200 and unlisted codes read the body; the
            // listed failure codes show a fixed message without parsing it.
            var respHeadBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHead = new RespHeader();
            respHead.Deserialize(ref respHeadBytes);
            switch (respHead.Code)
            {
                case 200:
                    var takeoverOrderResp = new RpcRespone<RefereeManagerOrderResp>();
                    takeoverOrderResp.Deserialize(ref bytes);
                    // A 200 reply without a body or a RefereeReceiveInfo counts as a failed
                    // takeover.
                    if (takeoverOrderResp.Body != null && takeoverOrderResp.Body.RefereeReceiveInfo != null)
                    {
                        var info = takeoverOrderResp.Body.RefereeReceiveInfo;
                        //停止滚动
                        RemainingTime = 0;
                        //停止裁判界面当前的接待
                        // ReSharper disable once AssignNullToNotNullAttribute
                        var refereeVm = WorkSpaceManager.GetByKey(WorkSpaceManager.WorkSpaceReferee) as RefereeViewModel;
                        // The referee workspace exists only if it was registered in
                        // WorkSpaceManager; when it is absent, no reception is stopped but the
                        // channel and URL are still updated. Its stop command runs on the UI
                        // thread and finishes before the TV info is overwritten.
                        if (refereeVm != null)
                        {
                            Application.Current.Dispatcher.Invoke(() => refereeVm.StopOrderCmd.Execute(null));
                        }

                        //更新URL链接
                        RefereeData.Player.TvInfo.ChannelId = Convert.ToInt32(info.ChannelInfo.ChannelId);
                        // The channel id above goes through Convert.ToInt32, which throws for
                        // values outside the Int32 range before the URL is set, and
                        // RefereeData.Player must already be non-null.
                        RefereeData.Player.TvInfo.CommonTvUrl = info.RefereeUrl;
                        // Sent only after both TvInfo fields are written, so a receiver reading
                        // RefereeData sees the new channel and link.
                        Messenger.Default.Send(new SetTvStationMsg
                        {
                            TvOpenType = EnumTvOpenType.Common,
                            IsChangeTvUrl = true
                        }, "TvSetStatusMsg");
                    }
                    else
                    {
                        RemainingTime = 0;
                        ShowMessage("接管失败！");
                    }
                    break;
                case 400:
                    RemainingTime = 0;
                    ShowMessage("单子已经被人领取！");
                    break;
                case 401:
                    RemainingTime = 0;
                    ShowMessage("该单子已过期！");
                    break;
                // Code 405 leaves the countdown running, so the referee can retry once the current
                // reception ends; every other listed failure sets it to zero.
                case 405:
                    ShowMessage("正在接待，无法接单！");
                    break;
                case 500:
                    RemainingTime = 0;
                    ShowMessage("接管失败！");
                    break;
                default:
                    // Unlisted codes are decoded as RpcError and only logged, with no message box
                    // and the countdown left as it was.
                    var errorResp = new RpcRespone<RpcError>();
                    errorResp.Deserialize(ref bytes);
                    Loger.ErrorFormat("(TvGreetings)Takeover Orders Failed. {0}", errorResp.Body.ErrorMsg);
                    
                    break;


            }
        }
        private void ShowMessage(string content)
        {
            // Invoke is synchronous, so the calling thread waits until the message box call
            // returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var result = MetroMessageBox.Show("提示", content, MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
            });
        }

        /// <summary>
        /// 请求接单异常
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Transport failures are only logged; the countdown and the UI are left unchanged.
            Loger.ErrorFormat("Get Matching Order Exception. {0}", message);
        }
    }
}
