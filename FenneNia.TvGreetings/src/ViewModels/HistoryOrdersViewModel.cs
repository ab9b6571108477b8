/*
 * Backs the referee's history-order view. A server response is turned into OrderModel rows, which
 * are kept twice: as a full copy and as the shown list. The distinct area names, match types and
 * deposits found in them become the filter choices. Picking a value in any filter rebuilds the
 * shown list from the full copy, so the filters replace one another rather than combining.
 * Switching back to the referee view releases all lists first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.UserInfo;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.TvGreetings.Common;
using FenneNia.TvGreetings.Models;
using FenneNia.TvGreetings.Services;
using HistoryOrderInfo = FenneNia.Domain.Entity.LOLReferee.HistoryOrderInfo;

namespace FenneNia.TvGreetings.ViewModels
{
    public class HistoryOrdersViewModel : BindableBase, IWorkSpace
    {
        public HistoryOrdersViewModel()
        {
            ShowRefereeViewCmd = new RelayCommand(ShowRefereeViewInvoke);
            GetRefereeOrdersListCmd = new RelayCommand(GetRefereeOrdersListInvoke);
        }

        public ICommand ShowRefereeViewCmd { get; set; }

        public ICommand GetRefereeOrdersListCmd { get; set; }

        /// <summary>
        /// This name is the key WorkSpaceManager stores the instance under and the one
        /// MainViewModel looks up when "ChangeWorkSpace" asks for the records view.
        /// </summary>
        public string Name => WorkSpaceManager.WorkSpaceOrders;

        private ObservableCollection<OrderModel> _ordersList;
        /// <summary>
        /// 订单列表
        /// </summary>
        public ObservableCollection<OrderModel> OrdersList
        {
            get
            {
                // Created on first read so bindings never see null; the same instance is reused
                // afterwards, letting Clear and Add update the bound view in place.
                return _ordersList ?? (_ordersList = new ObservableCollection<OrderModel>());
            }
        }


        private ObservableCollection<string> _areaNameList;
        /// <summary>
        /// 游戏区列表
        /// </summary>
        public ObservableCollection<string> AreaNameList
        {
            get
            {
                return _areaNameList ?? (_areaNameList = new ObservableCollection<string>());
            }
        }

        private ObservableCollection<string> _matchModeNameList;
        /// <summary>
        /// 比赛模式列表
        /// </summary>
        public ObservableCollection<string> MatchModeNameList
        {
            get
            {
                return _matchModeNameList ?? (_matchModeNameList = new ObservableCollection<string>());
            }
        }

        private ObservableCollection<int> _matchGoldList;
        /// <summary>
        /// 比赛金币列表
        /// </summary>
        public ObservableCollection<int> MatchGoldList
        {
            get
            {
                return _matchGoldList ?? (_matchGoldList = new ObservableCollection<int>());
            }
        }

        private string _selectedAreaName;
        public string SelectedAreaName
        {
            get
            {
                return _selectedAreaName;
            }
            set
            {
                SetProperty(ref _selectedAreaName, value);
                // The filter runs on every assignment, even when SetProperty finds the value
                // unchanged, and it overrides any match or gold filter applied before.
                FilterByAreaName(_selectedAreaName);
            }
        }

        private string _selectedMatchName;
        public string SelectedMatchName
        {
            get
            {
                return _selectedMatchName;
            }
            set
            {
                SetProperty(ref _selectedMatchName, value);
                FilterByMatchName(_selectedMatchName);
            }
        }

        private int _selectedMatchGold;
        public int SelectedMatchGold
        {
            get
            {
                return _selectedMatchGold;
            }
            set
            {
                SetProperty(ref _selectedMatchGold, value);
                // Gold is compared exactly; e.g. selecting 100 keeps rows with Deposit 100 and
                // drops those with 50.
                FilterByGold(_selectedMatchGold);
            }
        }

        /// <summary>
        /// Unfiltered master copy of the rows received; each filter reads from here, so OrdersList
        /// can be emptied without losing data.
        /// </summary>
        private readonly List<OrderModel> _tempOrdersList = new List<OrderModel>();

        public void Refresh()
        {
        }

        public void ClearUp()
        {
        }

        public void Release()
        {
            // Clearing the master copy and all filter lists means the view shows nothing until
            // another response arrives.
            _tempOrdersList.Clear();
            OrdersList.Clear();
            AreaNameList.Clear();
            MatchModeNameList.Clear();
            MatchGoldList.Clear();
        }

        /// <summary>
        /// 显示裁判界面
        /// </summary>
        private void ShowRefereeViewInvoke()
        {
            // The lists are emptied before the switch message is sent. MainViewModel reuses this
            // instance from the registry, so a later return to this workspace starts from empty
            // lists.
            Release();
            MessageManager.SendMessage("ChangeWorkSpace", WorkSpaceManager.WorkSpaceReferee);
        }

        private void GetRefereeOrdersListInvoke()
        {
            new OrderService().GetRefereeOrderList(ex => OnExceptionAction(ex.Message), GetRefereeOrdersListAction);
        }

        /// <summary>
        /// 响应获取历史记录
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRefereeOrdersListAction(byte[] bytes)
        {
            // The header is parsed from a slice of the packet (arguments 4 and 18), and only its
            // Code decides how the rest of the buffer is read.
            var respHeadBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHead = new RespHeader();
            respHead.Deserialize(ref respHeadBytes);

            // Code 200 reads the whole buffer as a history-list response; any other code reads it
            // as an RpcError and only logs the message, leaving the lists unchanged.
            if (respHead.Code == 200)
            {
                var handshakeResp = new RpcRespone<GetHistoryOrderListResp>();
                handshakeResp.Deserialize(ref bytes);
                var orders = handshakeResp.Body.Histories;
                // A null history list leaves the current rows and filters as they were.
                if (orders == null)
                {
                    return;
                }
                
                // The bound collections are changed on the UI dispatcher; Invoke blocks until the
                // rebuild and InitFilters finish.
                Application.Current.Dispatcher.Invoke((() =>
                {
                    OrdersList.Clear();
                    _tempOrdersList.Clear();
                    foreach (var order in orders)
                    {
                        var orderModel = ToOrderModel(order);
                        OrdersList.Add(orderModel);
                        _tempOrdersList.Add(orderModel);
                    }
                    InitFilters();
                }));
            }
            else
            {
                var errorResp = new RpcRespone<RpcError>();
                errorResp.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Get URL Failed. {0}", errorResp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Rebuilds the three filter lists from OrdersList, which at this point holds every row of
        /// the response, so the choices cover all loaded orders.
        /// </summary>
        private void InitFilters()
        {
            var areaNameList = new List<string>();
            var matchModeNameList = new List<string>();
            var matchGoldList = new List<int>();
            foreach (var order in OrdersList)
            {
                areaNameList.Add(order.GameAear);
                matchModeNameList.Add(order.MatchType);
                matchGoldList.Add(order.Deposit);
            }

            // ReSharper disable once ConvertToLocalFunction
            Application.Current.Dispatcher.Invoke((() =>
            {
                AreaNameList.Clear();
                MatchModeNameList.Clear();
                MatchGoldList.Clear();
            }));

            // Distinct keeps the first occurrence of each value in order; e.g. deposits 100, 50,
            // 100 become the choices 100 and 50.
            areaNameList = areaNameList.Distinct().ToList();
            foreach (var data in areaNameList)
            {
                AreaNameList.Add(data);
            }
            matchModeNameList = matchModeNameList.Distinct().ToList();
            foreach (var data in matchModeNameList)
            {
                MatchModeNameList.Add(data);
            }
            matchGoldList = matchGoldList.Distinct().ToList();
            foreach (var data in matchGoldList)
            {
                MatchGoldList.Add(data);
            }
        }

        /// <summary>
        /// 根据游戏区过滤历史订单
        /// </summary>
        /// <param name="str"></param>
        private void FilterByAreaName(string str)
        {
            OrdersList.Clear();

            // Matching ignores case but needs the whole name, and a null selection matches nothing
            // and empties the list. GameAear is never null here because ToOrderModel substitutes
            // "----".
            var tempLists = from o in _tempOrdersList where o.GameAear.Equals(str, StringComparison.OrdinalIgnoreCase) select o;

            foreach (var orderModel in tempLists)
            {
                OrdersList.Add(orderModel);
            }
        }

        /// <summary>
        /// 根据比赛模式过滤历史订单
        /// </summary>
        /// <param name="str"></param>
        private void FilterByMatchName(string str)
        {
            OrdersList.Clear();

            // MatchType always holds one of the labels or "----" from GetMatchTypeFromId, so
            // selecting "----" shows the rows with unknown match codes.
            var tempLists = from o in _tempOrdersList where o.MatchType.Equals(str, StringComparison.OrdinalIgnoreCase) select o;

            foreach (var orderModel in tempLists)
            {
                OrdersList.Add(orderModel);
            }
        }

        /// <summary>
        /// 根据金币过滤历史订单
        /// </summary>
        /// <param name="gold"></param>
        private void FilterByGold(int gold)
        {
            OrdersList.Clear();

            var tempLists = from o in _tempOrdersList where o.Deposit == gold select o;

            foreach (var orderModel in tempLists)
            {
                OrdersList.Add(orderModel);
            }
        }

        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(TvGreetings)Get History Orders Failed. {0}", message);
        }

        /// <summary>
        /// Converts one server record into display strings, writing the "----" and "0" placeholders
        /// back into the passed record as well as into the model.
        /// </summary>
        private OrderModel ToOrderModel(HistoryOrderInfo info)
        {
            var model = new OrderModel();
            if (string.IsNullOrEmpty(info.GameAreaName))
            {
                info.GameAreaName = "----";
            }
            model.GameAear = info.GameAreaName;
            model.TeamType = model.GetTeamTypeFromId(info.Type);
            model.MatchType = model.GetMatchTypeFromId(info.MatchModel);
            model.Deposit = info.CoinsBet;
            if (string.IsNullOrEmpty(info.Commission))
            {
                info.Commission = "0";
            }
            model.Commission = info.Commission;
            // A zero timestamp means no time and shows "----". Otherwise DateEx converts the
            // value, the result is shifted to local time and it is printed with the current
            // culture's default date format.
            if (info.CreateTimeExt == 0)
            {
                model.StartTime = "----";
            }
            else
            {
                model.StartTime =
                    $"{DateEx.ToDateTimeFromMillisecondsSinceEpoch(info.CreateTimeExt).ToLocalTime()}";
            }
            if (info.EndTimeExt == 0)
            {
                model.EndTime = "----";
            }
            else
            {
                model.EndTime =
                    $"{DateEx.ToDateTimeFromMillisecondsSinceEpoch(info.EndTimeExt).ToLocalTime()}";
            }
            model.CurrStatus = model.GetStatusFromId(info.Status);
            return model;
        }
    }
}
