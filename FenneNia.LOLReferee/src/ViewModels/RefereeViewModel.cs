/*
 * Drives the "裁判" workspace: taking match orders to referee, showing them as at most three
 * countdown cards, and opening or joining a game room. StartOrderCmd starts a thread-pool timer
 * that runs every 3000 ms. Each tick removes cards whose countdown reached 0 and, while fewer than
 * MaxOrderCount remain, asks MatchingOrderService for the missing number. StartOrStopOrderResp
 * turns each reply into a MatchingOrderViewModel and adds it on the UI thread. StopOrderCmd
 * disposes the timer, and replies that arrive afterwards are dropped. Card images come from the
 * match models cached in RefereeData.MatchModels, so orders are dropped until those have loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.LOLReferee.Common;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.Services;
using FenneNia.LOLReferee.Views;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Service;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Service.Entity;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;

namespace FenneNia.LOLReferee.ViewModels
{
    public class RefereeViewModel : BindableBase, IWorkSpace
    {
        // 最大匹配订单数
        private const int MaxOrderCount = 3;

        // 开始接单
        private const string StrBeginOrder = "开始接单";

        // 停止接单
        private const string StrEndOrder = "停止接单";

        // 模拟器显示匹配间隔
        private const int PeriodTime = 3000;

        /// <summary>
        /// 是否有订单
        /// </summary>
        private bool _hasOrder = false;

        /// <summary>
        /// 游戏速度，0停止，1开始
        /// </summary>
        private int _speedRatio = 0;

        /// <summary>
        /// 标签的内容
        /// </summary>
        private string _btnContent = StrBeginOrder;

        /// <summary>
        /// 匹配大厅vm，单例
        /// </summary>
        private GameAreaViewModel _gameAreaVm;

        /// <summary>
        /// Used both for polling orders and for the create-room and join-room requests.
        /// </summary>
        private readonly IMatchingOrderService _matchingOrderService;

        private ObservableCollection<MatchingOrderViewModel> _matchingOrdersList;

        /// <summary>
        /// Non-null exactly while orders are being taken. StartOrderInvoke creates it,
        /// StopOrderInvoke and Release dispose and clear it, and StartOrStopOrderResp checks it to
        /// drop late replies.
        /// </summary>
        private Timer _timer; // 用来定时获取匹配订单
        /// <summary>
        /// Supplies a fresh nonnegative number for each order request.
        /// </summary>
        private readonly Random _random = new Random();

        // -----------裁判开房间------------------
        private bool _isTv;
        private bool _isReferee;
        /// <summary>
        /// Set only by OpenToWarCommand. The create and join callbacks close it on success, so
        /// those requests need the dialog to have been opened first.
        /// </summary>
        private CreateToWarView _createToWarView;

        private long _currentCompereExp;

        private int _currentCompereLevel;

        private string _myGoRoomErrorMsg;
        private string _myRoomId;
        private string _myCreateRoomErrorMsg;

        private ICommand _openToWarCommand;
        private ICommand _goToWarCommand;
        private ICommand _createToWarCommand;

        /// <summary>
        /// Building an instance subscribes to "RfShowOrHideModule" and starts the referee-info and
        /// match-model requests. Both rely on the shared RefereeData, whose Player is read at once.
        /// </summary>
        public RefereeViewModel()
        {
            _matchingOrderService = new MatchingOrderService();
            // 初始化command
            ShowOrdersViewCmd = new RelayCommand(ShowOrdersViewInvoke);
            ShowTakeoverViewCmd = new RelayCommand(ShowTakeoverViewInvoke);
            StartOrStopOrderCmd = new RelayCommand(StartOrStopOrderInvoke);
            StopOrderCmd = new RelayCommand(StopOrderInvoke);
            StartOrderCmd = new RelayCommand(StartOrderInvoke);
            // 注册模块关闭事件
            Messenger.Default.Register<EnumRefereeType>(this, "RfShowOrHideModule", ShowOrHideModuleAction);
            // 获取裁判数据
            GetCompereInfomation();
            // 获取比赛模型ID
            GetMatchModels();
        }


        public IShowSetting View { get; set; }
        public ICommand ShowOrdersViewCmd { get; set; }
        public ICommand ShowTakeoverViewCmd { get; set; }
        public ICommand StartOrStopOrderCmd { get; set; }
        public ICommand StopOrderCmd { get; set; }
        public ICommand StartOrderCmd { get; set; }
        /// <summary>
        /// Always the opposite of HasOrder. HasOrder's setter raises the change notice for IsShow
        /// as well.
        /// </summary>
        public bool IsShow => !HasOrder;

        public bool HasOrder
        {
            get { return _hasOrder; }
            set
            {
                SetProperty(ref _hasOrder, value);
                OnPropertyChanged(() => IsShow);
            }
        }

        public int SpeedRatio
        {
            get { return _speedRatio; }
            set
            {
                SetProperty(ref _speedRatio, value);
            }
        }

        public long HistoryCount
        {
            // Reads and writes the shared RefereeData.Player record, so Player and its RefereeInfo
            // must be set. MatchingOrderViewModel writes the same count directly on a takeover,
            // which raises no notice for this property.
            get { return RefereeData.Player.RefereeInfo.HistoryCount; }
            set
            {
                RefereeData.Player.RefereeInfo.HistoryCount = value;
                OnPropertyChanged(() => HistoryCount);
            }
        }

        public long CurrentCompereExp
        {
            get { return _currentCompereExp; }
            set
            {
                SetProperty(ref _currentCompereExp, value);
            }
        }

        public int CurrentCompereLevel
        {
            get { return _currentCompereLevel; }

            set
            {
                SetProperty(ref _currentCompereLevel, value);
            }
        }

        public string BtnContent
        {
            get { return _btnContent; }
            set { SetProperty(ref _btnContent, value); }
        }

        /// <summary>
        /// 获取区域模式的上下文，因为数据量不大且效率要求较好，采用接收再传值的做法。
        /// </summary>
        public GameAreaViewModel GameAreas => _gameAreaVm ?? (_gameAreaVm = new GameAreaViewModel());

        /// <summary>
        /// 匹配大厅队列
        /// </summary>
        public ObservableCollection<MatchingOrderViewModel> MatchingOrdersList
        {
            get
            {
                if (_matchingOrdersList == null)
                {
                    // Created only once, so the CollectionChanged handler below is attached a
                    // single time.
                    _matchingOrdersList = new ObservableCollection<MatchingOrderViewModel>();
                    // 列表增删后即更新是否有订单
                    _matchingOrdersList.CollectionChanged += (s, e) => HasOrder = _matchingOrdersList.Count > 0;
                }
                // 判断是否有订单
                HasOrder = _matchingOrdersList.Count > 0;
                // Every read, including reads from the polling timer's thread, also recomputes
                // HasOrder, and each recompute raises IsShow's change notice.
                return _matchingOrdersList;
            }
        }

        public string Name
        {
            get { return "裁判"; }
        }

        public bool IsTv
        {
            get { return _isTv; }
            set { SetProperty(ref _isTv, value); }
        }

        public bool IsReferee
        {
            get { return _isReferee; }
            set { SetProperty(ref _isReferee, value); }
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string GoRoomErrorMsg
        {
            get { return _myGoRoomErrorMsg; }
            set
            {
                if (_myGoRoomErrorMsg == value)
                {
                    return;
                }
                _myGoRoomErrorMsg = value;
                OnPropertyChanged(() => GoRoomErrorMsg);
            }
        }
        /// <summary>
        /// 房间号
        /// </summary>
        public string RoomId
        {
            get { return _myRoomId; }
            set
            {
                if (_myRoomId == value)
                {
                    return;
                }
                _myRoomId = value;
                OnPropertyChanged(() => RoomId);
            }
        }
        public string CreateRoomErrorMsg
        {
            get { return _myCreateRoomErrorMsg; }
            set
            {
                if (_myCreateRoomErrorMsg == value)
                {
                    return;
                }
                _myCreateRoomErrorMsg = value;
                OnPropertyChanged(() => CreateRoomErrorMsg);
            }
        }

        public ICommand OpenToWarCommand
        {
            get
            {
                // The command is built on first read and reused afterwards; the two commands below
                // follow the same pattern.
                return _openToWarCommand ?? (_openToWarCommand = new RelayCommand(() =>
                {
                    // Status Id 4 and Id 1 each block the dialog with their own notice.
                    if (RefereeData.Player.Status.Id == 4)
                    {
                        MetroMessageBox.Show("提示", "已经在匹配中，无法多次匹配！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                        return;
                    }

                    if (RefereeData.Player.Status.Id == 1)
                    {
                        MetroMessageBox.Show("提示", "已经在游戏中，无法启动多个游戏！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                        return;
                    }

                    _createToWarView = new CreateToWarView
                    {
                        DataContext = this,
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    // The dialog uses this view model as its DataContext. ShowDialog blocks here
                    // until CreateRoomCallback or JoinRoomRoomCallback closes it, or the user
                    // closes it.
                    _createToWarView.ShowDialog();
                }));
            }
        }

        public ICommand GoToWarCommand
        {
            get
            {
                return _goToWarCommand ?? (_goToWarCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            // A null or empty room id stops here with a message, so a request is
                            // sent only for a non-empty id.
                            if (RoomId == null || RoomId.Equals(string.Empty))
                            {
                                GoRoomErrorMsg = "请输入房间号";
                                return;
                            }
                            // Errors passed to the error callback or thrown while sending are only
                            // logged. A server refusal comes back through JoinRoomRoomCallback
                            // into GoRoomErrorMsg.
                            _matchingOrderService.JoinRoom(JoinRoomRoomCallback, RoomId, "", false, 1, ex =>
                                {
                                    OnExceptionAction(ex.Message);
                                });
                        }
                        catch (Exception ex)
                        {
                            OnExceptionAction(ex.Message);
                            return;
                        }
                    }));
            }
        }

        public ICommand CreateToWarCommand
        {
            get
            {
                return _createToWarCommand ?? (_createToWarCommand = new RelayCommand(() =>
                 {
                     try
                     {
                         // As with joining, transport errors are only logged, and a refusal
                         // reaches CreateRoomErrorMsg through CreateRoomCallback.
                         _matchingOrderService.CreateRoom(CreateRoomCallback, false, 1, ex =>
                            {
                                OnExceptionAction(ex.Message);
                            });
                     }
                     catch (Exception ex)
                     {
                         OnExceptionAction(ex.Message);
                     }
                 }));
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void ClearUp()
        {
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            // Stops polling like StopOrderInvoke, but also empties the cards and removes every
            // Messenger subscription. Afterwards "RfShowOrHideModule" no longer stops orders for
            // this instance.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            MatchingOrdersList.Clear();
            Messenger.Default.Unregister(this);
        }


        /// <summary>
        /// 获取裁判数据
        /// </summary>
        private void GetCompereInfomation()
        {
            try
            {
                // Reading Uid throws if RefereeData.Player is null, and the catch below logs that
                // like any other failure.
                var userId = RefereeData.Player.Uid;
                CommonRefereeService.GetCompereInfomation(userId, ex =>
                    {
                        OnExceptionAction(ex.Message);
                    }, GetCompereInfomationReq);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 获取裁判返回
        /// </summary>
        /// <param name="bytes"></param>
        private void GetCompereInfomationReq(byte[] bytes)
        {
            // As in the other callbacks, the header slice is decoded first. Code 200 selects the
            // success body, and any other code selects an RpcError.
            var headerBytes = (byte[])BytesReader.ReadBuffer(ref bytes, 4, 18);
            var rpcresphr = new RespHeader();
            rpcresphr.Deserialize(ref headerBytes);
            if (rpcresphr.Code == 200)
            {
                // 在这里解析Package
                var rp = new RpcRespone<CompereInfomations>();
                rp.Deserialize(ref bytes);
                var compereInfomation = rp.Body.CompereInfomation;
                // A reply without CompereInfomation leaves the level and experience unchanged.
                if (compereInfomation == null)
                {
                    return;
                }
                CurrentCompereLevel = compereInfomation.CompereLevel;
                CurrentCompereExp = compereInfomation.CompereExp;
            }
            else
            {
                // 在这里解析Package
                var rp = new RpcRespone<RpcError>();
                rp.Deserialize(ref bytes);
                Loger.ErrorFormat("(TvGreetings)Get Compere Infomation Failed. {0}", rp.Body.ErrorMsg);
            }
        }
        #region 裁判开启房间
        /// <summary>
        /// 发送消息--返回创建游戏请求
        /// </summary>
        /// <param name="bytes"></param>
        private void CreateRoomCallback(byte[] bytes)
        {
            var headerBytes = (byte[])BytesReader.ReadBuffer(ref bytes, 4, 18);
            var rpcresphr = new RespHeader();
            rpcresphr.Deserialize(ref headerBytes);
            if (rpcresphr.Code == 200)
            {
                // All the success work runs on the UI thread, because it plays a sound and closes
                // the dialog window.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AppSounds.Match.Play();
                    // 在这里解析Package
                    var rp = new RpcRespone<CreateRoomResp>();
                    rp.Deserialize(ref bytes);
                    // The created room goes out by message first. Then the dialog closes, and the
                    // navigation messages move the app to the game view.
                    MessageManager.SendMessage("LolOpenToWarView", rp.Body.Room);
                    _createToWarView.Close();
                    Messenger.Default.Send("Games", "NavigationTopMsg");
                    Messenger.Default.Send("LOL", "NavigationLeftMsg");
                    MessageManager.SendMessage("LolOpenView", "ToWarView");
                });

            }
            else
            {
                // 在这里解析Package
                var rp = new RpcRespone<RpcError>();
                rp.Deserialize(ref bytes);
                // A failure only fills CreateRoomErrorMsg, and the dialog stays open.
                CreateRoomErrorMsg = rp.Body.ErrorMsg;
            }
        }
        #endregion


        #region 裁判加入房间
        /// <summary>
        /// 发送消息--返回加入游戏请求
        /// </summary>
        /// <param name="bytes"></param>
        private void JoinRoomRoomCallback(byte[] bytes)
        {
            var headerBytes = (byte[])BytesReader.ReadBuffer(ref bytes, 4, 18);
            var rpcresphr = new RespHeader();
            rpcresphr.Deserialize(ref headerBytes);
            if (rpcresphr.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // 在这里解析Package
                    var rp = new RpcRespone<JoinRoomResp>();
                    rp.Deserialize(ref bytes);
                    MessageManager.SendMessage("LolOpenToWarView", rp.Body.Room);
                    _createToWarView.Close();
                    Messenger.Default.Send("Games", "NavigationTopMsg");
                    Messenger.Default.Send("LOL", "NavigationLeftMsg");
                    MessageManager.SendMessage("LolOpenView", "ToWarView");
                });
            }
            else
            {
                // 在这里解析Package
                var rp = new RpcRespone<RpcError>();
                rp.Deserialize(ref bytes);
                GoRoomErrorMsg = rp.Body.ErrorMsg;
            }
            // Runs after either branch, so the room id is cleared after every join reply, whether
            // or not it succeeded.
            RoomId = "";
        }
        #endregion
        /// <summary>
        /// 模块关闭时停止接单
        /// </summary>
        /// <param name="type"></param>
        private void ShowOrHideModuleAction(EnumRefereeType type)
        {
            // Any "RfShowOrHideModule" message stops taking orders, whatever type value it
            // carries.
            StopOrderCmd.Execute(null);
        }

        /// <summary>
        /// 打开匹配大厅视图
        /// </summary>
        private void ShowOrdersViewInvoke()
        {
            // MainViewModel maps "记录" to HistoryOrdersViewModel, so this opens the history
            // workspace.
            MessageManager.SendMessage("ChangeWorkSpace", "记录");
        }

        /// <summary>
        /// 打开接管视图
        /// </summary>
        private void ShowTakeoverViewInvoke()
        {
            MessageManager.SendMessage("ChangeWorkSpace", "接管");
        }

        /// <summary>
        /// 定时器获取匹配订单列表
        /// </summary>
        /// <param name="obj"></param>
        private void GetOrdersListTimer(object obj)
        {
            try
            {
                // Expired cards are pruned first, so the free slots counted below include them.
                // For example, with 3 cards of which one has reached 0, that one is removed and 3
                // - 2 = 1 order is requested.
                DeleteOverdueOrders();
                var ordersCount = MatchingOrdersList.Count;
                // With MaxOrderCount cards already showing, nothing is requested on this tick.
                // BtnContent is set to the stop text again on each request.
                if (ordersCount < MaxOrderCount)
                {
                    BtnContent = StrEndOrder;
                    _matchingOrderService.GetMatchingOrderList(MaxOrderCount - ordersCount, _random.Next(), ex =>
                        {
                            OnExceptionAction(ex.Message);
                        }, StartOrStopOrderResp);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught and logged so they never leave the timer callback, and the
                // timer keeps its schedule.
                OnExceptionAction(ex.Message);
            }
        }
        private void GetMatchModels()
        {
            // The models are cached in the shared RefereeData, so a request goes out only while
            // the cache is empty. Until the reply arrives, ToMatchingOrder drops every order.
            if (RefereeData.MatchModels == null)
            {
                GameService.GetMatchModelList(EnumGameType.DaTing, 0, ex =>
                    {
                        OnExceptionAction(ex.Message);
                    }, GetMatchModelsListResp);
            }
        }
        private void GetMatchModelsListResp(byte[] bytes)
        {
            var headerBytes = (byte[])BytesReader.ReadBuffer(ref bytes, 4, 18);
            var rpcresphr = new RespHeader();
            rpcresphr.Deserialize(ref headerBytes);
            if (rpcresphr.Code == 200)
            {
                // 在这里解析Package
                var rp = new RpcRespone<GetMatchModelListArgsResp>();
                rp.Deserialize(ref bytes);
                // Stored for every later card conversion in any instance that reads
                // RefereeData.MatchModels.
                RefereeData.MatchModels = rp.Body.Models;
            }
            else
            {
                // 在这里解析Package
                var rp = new RpcRespone<RpcError>();
                rp.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Get Match Models Failed. {0}", rp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 开始接单或停止接单
        /// </summary>
        private void StartOrStopOrderInvoke()
        {
            // The toggle is decided by BtnContent, so the button text also serves as the started
            // or stopped state.
            if (string.Equals(BtnContent, StrBeginOrder))
            {
                StartOrderCmd.Execute(null);
            }
            else
            {
                StopOrderCmd.Execute(null);
            }
        }

        /// <summary>
        /// 开始接单
        /// </summary>
        private void StartOrderInvoke()
        {
            // SpeedRatio becomes 1 while taking orders and 0 once stopped.
            SpeedRatio = 1;
            BtnContent = StrEndOrder;
            if (_timer == null)
            {
                // A due time of 0 makes the first poll run at once, then every PeriodTime ms. A
                // second start while the timer exists only updates SpeedRatio and BtnContent.
                _timer = new Timer(GetOrdersListTimer, null, 0, PeriodTime);
            }
        }

        /// <summary>
        /// 停止接单
        /// </summary>
        private void StopOrderInvoke()
        {
            SpeedRatio = 0;
            BtnContent = StrBeginOrder;
            // Expired cards are removed on stop too, while cards still counting down stay on
            // screen. MatchingOrderViewModel also runs this command after a successful takeover.
            DeleteOverdueOrders();
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// 匹配数据返回
        /// </summary>
        /// <param name="bytes"></param>
        private void StartOrStopOrderResp(byte[] bytes)
        {
            var headerBytes = (byte[])BytesReader.ReadBuffer(ref bytes, 4, 18);
            var rpcresphr = new RespHeader();
            rpcresphr.Deserialize(ref headerBytes);
            if (rpcresphr.Code == 200)
            {
                // 在这里解析Package
                var rp = new RpcRespone<GetMatchingOrdersResp>();
                rp.Deserialize(ref bytes);
                var results = rp.Body.MatchResults;
                // 已停止接单时，迟到的应答不再加单，也不重启定时器
                if (results == null || _timer == null)
                {
                    return;
                }
                // Cards are added on the UI thread because the list is bound to the view.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var result in results)
                    {
                        // The count is checked before each add, and return ends the whole
                        // delegate, so no reply pushes the list past MaxOrderCount even when polls
                        // overlap. For example, with 2 cards and 3 results, only one card is
                        // added.
                        if (MatchingOrdersList.Count >= MaxOrderCount)
                        {
                            return;
                        }
                        var order = ToMatchingOrder(result);
                        if (order != null)
                        {
                            MatchingOrdersList.Add(order);
                        }
                    }
                });
            }
            else
            {
                // 在这里解析Package
                var rp = new RpcRespone<RpcError>();
                rp.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Create Orders Failed. {0}", rp.Body.ErrorMsg);
            }
        }


        /// <summary>
        /// 删除过时的订单列表
        /// </summary>
        private void DeleteOverdueOrders()
        {
            if (MatchingOrdersList == null)
            {
                return;
            }
            // Runs through the dispatcher because the timer calls this from a thread-pool thread.
            // Invoke waits, so the count read right after it sees the pruned list.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // 将过期订单移除
                for (var i = 0; i < MatchingOrdersList.Count; i++)
                {
                    // Reading RemainingTime at 0 also disposes that card's countdown timer.
                    if (MatchingOrdersList[i].RemainingTime == 0)
                    {
                        MatchingOrdersList.RemoveAt(i);
                        // Stepping back after RemoveAt makes the item that slid into index i get
                        // checked too. For example, remaining times 0, 5, 0 leave only the 5.
                        i--;
                    }
                }
            });
        }

        /// <summary>
        /// VM一个简单转换
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <returns></returns>
        private MatchingOrderViewModel ToMatchingOrder(MatchingOrderInfo orderInfo)
        {
            // 比赛模型未取到或不匹配时不生成订单
            var matchModel = RefereeData.MatchModels?.FirstOrDefault(o => o.Sort == orderInfo.MatchType);
            // An order is dropped when the models have not loaded yet or when none has a Sort
            // equal to the order's MatchType.
            if (matchModel == null)
            {
                return null;
            }
            var model = new MatchingOrderViewModel();
            model.MatchResultId = orderInfo.MatchResultId;
            model.MatchModelId = orderInfo.MatchType;
            model.AreaName = orderInfo.AreaName;
            model.HeadIconUrl = matchModel.HeadIcon;
            model.BkImageUrl = matchModel.BackgroundImage;
            model.GlodImageUrl = matchModel.GoldImage;
            model.RedSideUsers = orderInfo.RedSideUsers;
            model.BlueSideUsers = orderInfo.BlueSideUsers;
            // Assigned last: a positive value starts the card's one-second countdown, while 0
            // starts none and the next prune removes the card.
            model.RemainingTime = orderInfo.RemainingTime;
            return model;
        }

        /// <summary>
        /// 接口异常回调操作
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Every request's error path in this class logs with this same text, whichever request
            // failed.
            Loger.ErrorFormat("(LOLReferee)Get Match Models Exception. {0}", message);
        }
    }
}
