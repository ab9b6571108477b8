/*
 * Backs one card in the list of matches waiting for a referee. Setting a positive RemainingTime
 * starts a one-second System.Threading.Timer. Each tick lowers the value and recolours the countdown on the
 * UI thread, and reading it at 0 disposes the timer. Taking over sends a request only while time
 * remains. On success, the order is copied into RefereeData, the card is zeroed, the referee
 * workspace is stopped, the takeover workspace is initialised and the view switches to the
 * takeover workspace.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOLReferee.Common;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;

namespace FenneNia.LOLReferee.ViewModels
{
    public class MatchingOrderViewModel : BindableBase
    {
        private string _headIconUrl;
        private string _bkImageUrl;
        private string _glodImageUrl;
        private string _areaName;
        private int _remainingTime;
        private Brush _remainingColor;
        /// <summary>
        /// Null while no countdown runs. The RemainingTime setter creates it for a positive value,
        /// and the getter disposes it at 0.
        /// </summary>
        private Timer _matchingTime;
        private List<UserBasicInfo> _redSideUsers;
        private List<UserBasicInfo> _blueSideUsers;

        private readonly IMatchingOrderService _matchingOrderService;
        /// <summary>
        /// Optional. ShowTeamDetailsCmd does nothing while it is null.
        /// </summary>
        public IShowTeamDetail View;

        public MatchingOrderViewModel()
        {
            _matchingOrderService = new MatchingOrderService();
            ShowTeamDetailsCmd = new RelayCommand(ShowTeamDetailsInvoke);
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
                // Any read at 0 ends the countdown, whether it comes from a binding, the takeover
                // check or a tick: the timer is disposed and cleared here.
                if (_remainingTime == 0 && _matchingTime != null)
                {
                    _matchingTime.Dispose();
                    _matchingTime = null;
                }

                return _remainingTime;
            }
            set
            {
                SetProperty(ref _remainingTime, value);
                // A positive value starts a periodic one-second timer if none exists. For example,
                // setting 30 starts it, and each tick then lowers the value by 1 until 0 stops it.
                if (_matchingTime == null && value > 0)
                {
                    _matchingTime = new Timer(CountdownTimer, null, 1000, 1000);
                }
            }
        }

        public List<UserBasicInfo> RedSideUsers
        {
            // Never returns null: an empty list is created on first read. The setter raises no
            // change notification.
            get { return _redSideUsers ?? (_redSideUsers = new List<UserBasicInfo>()); }
            set { _redSideUsers = value; }
        }

        public List<UserBasicInfo> BlueSideUsers
        {
            get { return _blueSideUsers ?? (_blueSideUsers = new List<UserBasicInfo>()); }
            set { _blueSideUsers = value; }
        }

        public Brush RemainingColor
        {
            get { return _remainingColor; }
            set { SetProperty(ref _remainingColor, value); }
        }

        private void ShowTeamDetailsInvoke()
        {
            if (View == null)
            {
                return;
            }
            View.ShowTeamDetailView();
        }

        /// <summary>
        /// This check reads RemainingTime, so at 0 it also stops the timer. Only a positive value
        /// sends a request; otherwise a "game started" notice is shown on the UI thread.
        /// </summary>
        private void TakeoverOrderInvoke()
        {
            if (RemainingTime > 0)
            {
                // A failed request is only logged through OnExceptionAction, and the user sees
                // nothing.
                _matchingOrderService.TakeoverMatchingOrder(MatchResultId, ex =>
                {
                    OnExceptionAction(ex.Message);
                }, TakeoverOrderResp);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MetroMessageBox.Show("提示", "游戏已开始！");
                });
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second. It decrements the value and clamps it at 0,
        /// so it never goes negative.
        /// </summary>
        private void CountdownTimer(object obj)
        {
            RemainingTime -= 1;
            if (RemainingTime < 0)
                RemainingTime = 0;

            // The brushes are bound to the view, so they are created through the dispatcher on the
            // UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Colour bands: above 8 is white, 1 to 8 is yellow and 0 is red. For example, 9
                // shows white, 8 turns yellow and 0 turns red.
                if (RemainingTime > 8)
                {
                    RemainingColor = new SolidColorBrush(Colors.White);
                }
                else if (RemainingTime <= 8 && RemainingTime > 0)
                {
                    RemainingColor = new SolidColorBrush(Color.FromRgb(241, 233, 70));
                }
                else if (RemainingTime == 0)
                {
                    RemainingColor = new SolidColorBrush(Colors.Red);
                }
            });
        }

        private void TakeoverOrderResp(byte[] bytes)
        {
            // Pulls the response header out of the reply first, so the status code decides which
            // body type to decode.
            byte[] respHead = BytesReader.ReadBuffer(ref bytes, 4, 18);

            RespHeader header = new RespHeader();
            header.Deserialize(ref respHead);

            // Code 200 carries a TakeoverMatchingOrderResp. Any other code carries an RpcError,
            // which is only logged.
            if (header.Code == 200)
            {
                var packet = new RpcRespone<TakeoverMatchingOrderResp>();
                packet.Deserialize(ref bytes);

                // A body without MatchResult means the takeover was refused, and the else branch
                // shows the server's Msg (none for an empty body).
                if (packet.Body != null && packet.Body.MatchResult != null)
                {
                    var orderInfo = packet.Body.MatchResult;

                    // Written first, so the new order is already in RefereeData when the other
                    // workspaces are driven below.
                    SetRefereeData(orderInfo);
                    // Zeroing marks the card as taken. A later TakeoverOrderCmd shows the "game
                    // started" notice instead of sending a second request.
                    RemainingTime = 0;

                    // Both lookups use as-casts, so a workspace that is missing or of another type
                    // is skipped silently.
                    var refereeVm = WorkSpaceManager.GetByKey(WorkSpaceManager.WorkSpaceReferee) as RefereeViewModel;
                    if (refereeVm != null)
                    {
                        refereeVm.StopOrderCmd.Execute(null);
                    }
                    var takeoverVm = WorkSpaceManager.GetByKey(WorkSpaceManager.WorkSpaceTakeover) as TakeoverViewModel;
                    if (takeoverVm != null)
                    {
                        takeoverVm.InitTeamDataCmd.Execute(null);
                    }

                    //跳转到接管界面
                    MessageManager.SendMessage("ChangeWorkSpace", WorkSpaceManager.WorkSpaceTakeover);
                }
                else
                {
                    // The refusal text is shown through the dispatcher because this callback does
                    // not run on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RemainingTime = 0;
                        MetroMessageBox.Show("提示", packet.Body?.Msg);
                    });
                }
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Takeover Orders Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Copies the taken order into the shared state, with RefereeReceiveHistoryId becoming
        /// CurrOrderId. RefereeData.Player must already be set, or the first line throws.
        /// </summary>
        private void SetRefereeData(MatchingOrderInfo info)
        {
            RefereeData.Player.RefereeInfo.HistoryCount = info.RefereeResultInfo.HistoryCount;
            RefereeData.LolGameId = info.RefereeResultInfo.LolGameId;
            RefereeData.CurrOrderId = info.RefereeReceiveHistoryId;
            RefereeData.MatchModelId = info.MatchType;
            RefereeData.MatchResultId = info.MatchResultId;
            RefereeData.RedSideUsers = info.RedSideUsers;
            RefereeData.BlueSideUsers = info.BlueSideUsers;
            RefereeData.AreaName = info.AreaName;
        }

        /// <summary>
        /// Only logs the message; nothing is shown to the user.
        /// </summary>
        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("Get Matching Order Exception. {0}", message);
        }
    }
}
