/*
 * Shows the referee's past orders as the "记录" workspace and lets the user narrow them by game
 * area, match type or deposit. GetRefereeOrdersListCmd asks HistoryOrdersService for the list. The
 * reply callback decodes it and converts each record with ToOrderModel. On the UI thread it then
 * fills both the full copy in _tempOrdersList and the displayed OrdersList, and InitFilters
 * rebuilds the three choice lists from those orders. Each Selected* setter then rebuilds
 * OrdersList from _tempOrdersList. ShowRefereeViewCmd empties every list through Release and sends
 * "ChangeWorkSpace" so MainViewModel switches to the referee workspace.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.TCP;
using FenneNia.LOLReferee.Enums;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.Models;
using FenneNia.LOLReferee.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOLReferee.ViewModels
{
    /// <summary>
    /// 历史订单
    /// </summary>
    public class HistoryOrdersViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// 历史订单视图模型构造
        /// </summary>
        public HistoryOrdersViewModel()
        {
            _historyOrdersService = new HistoryOrdersService();

            ShowRefereeViewCmd = new RelayCommand(ShowRefereeViewInvoke);
            GetRefereeOrdersListCmd = new RelayCommand(GetRefereeOrdersListInvoke);
        }

        #region 成员

        private readonly IHistoryOrdersService _historyOrdersService;
        /// <summary>
        /// Unfiltered copy of the last loaded orders. Every filter reads from it and writes the
        /// matches into OrdersList, so OrdersList holds the full list only until a selection is
        /// made.
        /// </summary>
        private readonly List<OrderModel> _tempOrdersList = new List<OrderModel>();

        #region 属性

        private ObservableCollection<OrderModel> _ordersList;
        /// <summary>
        /// 订单列表
        /// </summary>
        public ObservableCollection<OrderModel> OrdersList
        {
            // Created on first read, so bindings, filters and Release never see a null collection;
            // the other three lists below follow the same pattern.
            get { return _ordersList ?? (_ordersList = new ObservableCollection<OrderModel>()); }
        }

        private ObservableCollection<string> _areaNameList;
        /// <summary>
        /// 游戏大区列表
        /// </summary>
        public ObservableCollection<string> AreaNameList
        {
            get { return _areaNameList ?? (_areaNameList = new ObservableCollection<string>()); }
        }

        private ObservableCollection<string> _matchModeNameList;
        /// <summary>
        /// 比赛模式列表
        /// </summary>
        public ObservableCollection<string> MatchModeNameList
        {
            get { return _matchModeNameList ?? (_matchModeNameList = new ObservableCollection<string>()); }
        }

        private ObservableCollection<int> _matchGoldList;
        /// <summary>
        /// 比赛金额列表
        /// </summary>
        public ObservableCollection<int> MatchGoldList
        {
            get { return _matchGoldList ?? (_matchGoldList = new ObservableCollection<int>()); }
        }

        private string _selectedAreaName;
        /// <summary>
        /// 已选择游戏大区名
        /// </summary>
        public string SelectedAreaName
        {
            get { return _selectedAreaName; }
            set
            {
                SetProperty(ref _selectedAreaName, value);
                // Runs on every set, even when the value is unchanged, and filters by area alone.
                // It replaces whatever a match-type or deposit selection had shown before.
                FilterByAreaName(_selectedAreaName);
            }
        }

        private string _selectedMatchName;
        /// <summary>
        /// 已选择比赛名
        /// </summary>
        public string SelectedMatchName
        {
            get { return _selectedMatchName; }
            set
            {
                SetProperty(ref _selectedMatchName, value);
                FilterByMatchName(_selectedMatchName);
            }
        }

        private int _selectedMatchGold;
        /// <summary>
        /// 已选择比赛金额
        /// </summary>
        public int SelectedMatchGold
        {
            get { return _selectedMatchGold; }
            set
            {
                SetProperty(ref _selectedMatchGold, value);
                // The field starts at 0, so setting 0 shows only orders whose deposit is exactly
                // 0.
                FilterByGold(_selectedMatchGold);
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 显示裁判
        /// </summary>
        public ICommand ShowRefereeViewCmd { get; set; }

        /// <summary>
        /// 获取裁判订单列表
        /// </summary>
        public ICommand GetRefereeOrdersListCmd { get; set; }
        #endregion
        #endregion

        #region 接口实现 - 工作空间

        public string Name
        {
            // MainViewModel registers workspaces under this name, and its "记录" case creates this
            // type, so the two strings have to stay equal.
            get { return "记录"; }
        }

        public void Refresh()
        {
        }

        public void ClearUp()
        {
        }

        public void Release()
        {
            // The lists are emptied, but the three selected values keep whatever they held.
            _tempOrdersList.Clear();
            OrdersList.Clear();
            AreaNameList.Clear();
            MatchModeNameList.Clear();
            MatchGoldList.Clear();
        }
        #endregion

        #region 命令执行

        /// <summary>
        /// 显示游戏裁判视图
        /// </summary>
        private void ShowRefereeViewInvoke()
        {
            Release();
            // MainViewModel.ChangeWorkSpace handles this message and reuses a registered referee
            // workspace or creates a new one.
            Infrastructure.MessageManager.SendMessage("ChangeWorkSpace", "裁判");
        }

        /// <summary>
        /// 获取裁判订单列表
        /// </summary>
        private void GetRefereeOrdersListInvoke()
        {
            // A failed request is only logged, and the current lists stay as they are.
            _historyOrdersService.GetRefreeOrderList(ex => OnExceptionAction(ex.Message), GetRefereeOrdersListAction);
        }

        #endregion

        #region 请求和回调

        /// <summary>
        /// 获取裁判订单列表结果
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRefereeOrdersListAction(byte[] bytes)
        {
            //拿到包头
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            //解析包头
            var header = new RespHeader();
            // Only the header slice is decoded here. Its Code decides whether the full bytes are
            // read as a history list or as an RpcError.
            header.Deserialize(ref buffer);

            switch (header.Code)
            {
                case 200:
                    {
                        //解析完整包里的数据
                        var packet = new RpcRespone<GetHistoryOrderListResp>();
                        packet.Deserialize(ref bytes);

                        var infos = packet.Body.Histories;
                        // A reply without Histories leaves the current orders and filter choices
                        // untouched.
                        if (infos == null) return;

                        // The collections are bound to the view, so they are cleared and refilled
                        // on the UI thread. The same model object goes into both lists, so a
                        // filter shows the very instances that were loaded.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            OrdersList.Clear();
                            _tempOrdersList.Clear();
                            foreach (var info in infos)
                            {
                                var model = ToOrderModel(info);
                                OrdersList.Add(model);
                                _tempOrdersList.Add(model);
                            }

                            // Called inside the dispatcher delegate, so InitFilters' own
                            // collection updates also run on the UI thread.
                            InitFilters();
                        });
                    }
                    break;

                default:
                    {
                        var packet = new RpcRespone<RpcError>();
                        packet.Deserialize(ref bytes);
                        Loger.ErrorFormat("(LOLReferee)Get URL Failed. {0}", packet.Body.ErrorMsg);
                    }
                    break;
            }
        }

        /// <summary>
        /// 根据订单信息初始化过滤器
        /// </summary>
        private void InitFilters()
        {
            var areaNameList = new List<string>();
            var matchModeList = new List<string>();
            var matchGoldList = new List<int>();
            // Right after a load, OrdersList still equals the full list, so the choices cover
            // every order.
            foreach (var order in OrdersList)
            {
                areaNameList.Add(order.GameAear);
                matchModeList.Add(order.MatchType);
                matchGoldList.Add(order.Deposit);
            }

            // The caller already runs on the UI thread, where Dispatcher.Invoke runs the delegate
            // at once, so the clears finish before the adds below.
            Application.Current.Dispatcher.Invoke(delegate
            {
                AreaNameList.Clear();
                MatchModeNameList.Clear();
                MatchGoldList.Clear();
            });

            // Distinct keeps the order in which values first appear. For example, areas A, B, A
            // give the choices A and B.
            areaNameList = areaNameList.Distinct().ToList();
            foreach (var name in areaNameList)
            {
                AreaNameList.Add(name);
            }

            matchModeList = matchModeList.Distinct().ToList();
            foreach (var name in matchModeList)
            {
                MatchModeNameList.Add(name);
            }

            // For example, deposits 10, 20, 10 give the choices 10 and 20.
            matchGoldList = matchGoldList.Distinct().ToList();
            foreach (var name in matchGoldList)
            {
                MatchGoldList.Add(name);
            }
        }

        /// <summary>
        /// 按游戏大区过滤
        /// </summary>
        /// <param name="str"></param>
        private void FilterByAreaName(string str)
        {
            OrdersList.Clear();
            var orders =
                _tempOrdersList.Where(o => o.GameAear.Equals(str, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (var order in orders)
            {
                OrdersList.Add(order);
            }
        }

        /// <summary>
        /// 按比赛名过滤
        /// </summary>
        /// <param name="str"></param>
        private void FilterByMatchName(string str)
        {
            OrdersList.Clear();
            var orders =
                _tempOrdersList.Where(o => o.MatchType.Equals(str, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (var order in orders)
            {
                OrdersList.Add(order);
            }
        }

        /// <summary>
        /// 按金额过滤
        /// </summary>
        /// <param name="gold"></param>
        private void FilterByGold(int gold)
        {
            OrdersList.Clear();
            var orders =
                _tempOrdersList.Where(o => o.Deposit == gold).ToList();
            foreach (var order in orders)
            {
                OrdersList.Add(order);
            }
        }
        #endregion

        #region 请求出错回调

        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(LOLReferee)Get History Orders Failed. {0}", message);
        }
        #endregion

        #region 辅助类

        private OrderModel ToOrderModel(HistoryOrderInfo info)
        {
            var model = new OrderModel();
            // Empty area names are written back into info as "----", so GameAear is never null or
            // empty and the area filter can call Equals on it.
            if (string.IsNullOrEmpty(info.GameAreaName))
            {
                info.GameAreaName = "----";
            }
            model.GameAear = info.GameAreaName;
            model.TeamType = model.GetTeamTypeFromId(info.Type);
            model.MatchType = model.GetMatchTypeFromId(info.MatchModel);
            model.Deposit = info.CoinsBet;
            // A missing commission is stored as "0", again by changing info itself.
            if (string.IsNullOrEmpty(info.Commission))
            {
                info.Commission = "0";
            }
            model.Commission = info.Commission;
            // A timestamp of 0 is shown as "----". Any other value is read as milliseconds since
            // the Unix epoch, turned into local time and formatted in the current culture's
            // default date format.
            if (info.CreateTimeExt == 0)
            {
                model.StartTime = "----";
            }
            else
                model.StartTime = string.Format("{0}", DateEx.ToDateTimeFromMillisecondsSinceEpoch(info.CreateTimeExt).ToLocalTime());
            if (info.EndTimeExt == 0)
            {
                model.EndTime = "----";

            }
            else
                model.EndTime = string.Format("{0}", DateEx.ToDateTimeFromMillisecondsSinceEpoch(info.EndTimeExt).ToLocalTime());
            //订单状态
            model.CurrStatus = model.GetStatusFromId(info.Status);

            return model;
        }

        #endregion
    }
}
