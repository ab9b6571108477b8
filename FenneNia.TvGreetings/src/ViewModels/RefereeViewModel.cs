/*
 * The "裁判" workspace of the anchor side: while taking orders it polls the reception orders every
 * three seconds, keeps at most three cards and drops the cards whose countdown has run out. A card
 * that is taken over stops the polling through StopOrderCmd.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.TvGreetings.Common;
using FenneNia.TvGreetings.Interfaces;
using FenneNia.TvGreetings.Services;

namespace FenneNia.TvGreetings.ViewModels
{
    /// <summary>
    /// The instance owns a timer and a messenger registration, and Release gives up both of them.
    /// </summary>
    public class RefereeViewModel : BindableBase, IWorkSpace
    {
        // 最大接待订单数
        private const int MaxOrderCount = 3;

        // 开始接单
        private const string StrBeginOrder = "开始接单";

        // 停止接单
        private const string StrEndOrder = "停止接单";

        // 获取订单间隔
        private const int PeriodTime = 3000;

        // 匹配场随机类型
        private const int MatchRandomType = 1;

        // URL类型 AUTO:0
        private const long UrlType = 0;

        /// <summary>
        /// The button caption doubles as the on/off state. StartOrStopOrderInvoke compares it with
        /// StrBeginOrder: while it holds that text, the next click starts polling, and any other
        /// value makes the click stop it.
        /// </summary>
        private string _btnContent = StrBeginOrder;

        private readonly IReceptionService _receptionService;

        private ObservableCollection<MatchingOrderViewModel> _matchingOrdersList;

        /// <summary>
        /// The timer is non-null exactly while orders are being taken, and GetReceptionOrdersResp
        /// reads it to drop answers that arrive after stopping. Its callback runs on a thread-pool
        /// thread, not on the UI thread.
        /// </summary>
        private Timer _timer; // 用来定时获取接待订单

        public RefereeViewModel()
        {
            _receptionService = new ReceptionService();
            ShowOrdersViewCmd = new RelayCommand(ShowOrdersViewInvoke);
            StartOrStopOrderCmd = new RelayCommand(StartOrStopOrderInvoke);
            StopOrderCmd = new RelayCommand(StopOrderInvoke);
            // 裁判类型改变时停止接单
            Messenger.Default.Register<EnumRefereeType>(this, "RfShowOrHideModule", type => StopOrderInvoke());
        }

        public ICommand ShowOrdersViewCmd { get; set; }
        public ICommand StartOrStopOrderCmd { get; set; }
        public ICommand StopOrderCmd { get; set; }

        public string Name => WorkSpaceManager.WorkSpaceReferee;

        public string BtnContent
        {
            get { return _btnContent; }
            set { SetProperty(ref _btnContent, value); }
        }

        /// <summary>
        /// 接待订单
        /// </summary>
        public ObservableCollection<MatchingOrderViewModel> MatchingOrdersList
        {
            // The collection is created on first access. The timer thread reads its Count, while
            // the polling path adds and removes cards on the UI thread through Dispatcher.Invoke.
            get { return _matchingOrdersList ?? (_matchingOrdersList = new ObservableCollection<MatchingOrderViewModel>()); }
        }

        public void Refresh()
        {
        }

        public void ClearUp()
        {
        }

        /// <summary>
        /// Stops polling as StopOrderInvoke does, but also drops every card, including cards still
        /// counting down. It then unregisters from the messenger, so a later referee-type change no
        /// longer reaches this instance.
        /// </summary>
        public void Release()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            MatchingOrdersList.Clear();
            Messenger.Default.Unregister(this);
        }

        private void ShowOrdersViewInvoke()
        {
            // Only switches the workspace by message; polling, if running, continues.
            MessageManager.SendMessage("ChangeWorkSpace", WorkSpaceManager.WorkSpaceOrders);
        }

        private void StartOrStopOrderInvoke()
        {
            if (string.Equals(BtnContent, StrBeginOrder))
            {
                StartOrderInvoke();
            }
            else
            {
                StopOrderInvoke();
            }
        }

        private void StartOrderInvoke()
        {
            BtnContent = StrEndOrder;
            if (_timer == null)
            {
                // A due time of 0 makes the first poll run at once, then every PeriodTime (3000
                // ms). The null check keeps a repeated start from creating a second timer.
                _timer = new Timer(GetOrdersListTimer, null, 0, PeriodTime);
            }
        }

        private void StopOrderInvoke()
        {
            BtnContent = StrBeginOrder;
            // Expired cards are removed on stop, while cards whose countdown is still running stay
            // visible.
            DeleteOverdueOrders();
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// 定时获取接待订单
        /// </summary>
        private void GetOrdersListTimer(object obj)
        {
            // Exceptions are logged here instead of leaving the callback, because an unhandled
            // exception on a thread-pool timer thread ends the process.
            try
            {
                // Expired cards are removed first, so their slots count as free in this round.
                DeleteOverdueOrders();
                var ordersCount = MatchingOrdersList.Count;
                if (ordersCount < MaxOrderCount)
                {
                    // Asks only for the free slots: with one card shown it requests 3 − 1 = 2. A
                    // failed call is logged through the error callback, and a reply goes to
                    // GetReceptionOrdersResp.
                    _receptionService.GetReceptionOrders((int)EnumGameType.LOL, MaxOrderCount - ordersCount, MatchRandomType, UrlType,
                        ex => OnExceptionAction(ex.Message), GetReceptionOrdersResp);
                }
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 接待订单返回
        /// </summary>
        private void GetReceptionOrdersResp(byte[] bytes)
        {
            // The header is parsed on its own first, only to read Code; the whole buffer is then
            // parsed again as either the orders reply or an error reply.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var rp = new RpcRespone<GetReceptionOrderResp>();
                rp.Deserialize(ref bytes);
                var infos = rp.Body?.RefereeReceiveInfoList;
                // 已停止接单时，迟到的应答不再加单
                if (infos == null || _timer == null)
                {
                    return;
                }
                // Cards are added on the UI thread, and the count is checked before each add. The
                // reply may hold more entries than were asked for, or an earlier reply may already
                // have filled slots. With two cards shown and three entries returned, one card is
                // added and the rest are dropped.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var info in infos)
                    {
                        if (MatchingOrdersList.Count >= MaxOrderCount)
                        {
                            return;
                        }
                        MatchingOrdersList.Add(ToMatchingOrder(info));
                    }
                });
            }
            else
            {
                var rp = new RpcRespone<RpcError>();
                rp.Deserialize(ref bytes);
                // Any code other than 200 only logs the server's message, and the shown cards stay
                // as they are.
                Loger.ErrorFormat("(TvGreetings)Get Reception Orders Failed. {0}", rp.Body?.ErrorMsg);
            }
        }

        /// <summary>
        /// 删除倒计时结束的订单
        /// </summary>
        private void DeleteOverdueOrders()
        {
            // This runs synchronously on the UI thread, so the timer thread waits until the
            // expired cards are gone before it reads Count.
            Application.Current.Dispatcher.Invoke(() =>
            {
                for (var i = 0; i < MatchingOrdersList.Count; i++)
                {
                    // Only a remaining time of exactly 0 counts as expired.
                    if (MatchingOrdersList[i].RemainingTime == 0)
                    {
                        MatchingOrdersList.RemoveAt(i);
                        // Steps back so that the card which moved into slot i is checked too:
                        // remaining times [0, 0, 5] become [0, 5] and then [5].
                        i--;
                    }
                }
            });
        }

        /// <summary>
        /// Copies the server entry field by field; the entry's ImageUrl becomes HeadIconUrl.
        /// </summary>
        private MatchingOrderViewModel ToMatchingOrder(RefereeReceiveInfo info)
        {
            return new MatchingOrderViewModel
            {
                UserId = info.UserId,
                UserName = info.UserName,
                CreateTime = info.CreateTime,
                IsReceive = info.IsReceive,
                RefereeUserId = info.RefereeUserId,
                Lev = info.Lev,
                HeadIconUrl = info.ImageUrl,
                RemainingTime = info.RemainingTime
            };
        }

        /// <summary>
        /// Receives both the failures reported by the reception service and the exceptions caught
        /// in the timer callback.
        /// </summary>
        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(TvGreetings)Get Reception Orders Exception. {0}", message);
        }
    }
}
