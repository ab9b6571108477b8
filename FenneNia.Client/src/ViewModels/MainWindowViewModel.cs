/*
 * Serves as the main window's view model. It builds role-dependent navigation tabs and runs a
 * three-minute heartbeat on a thread-pool timer. When the socket closes unexpectedly it offers a
 * reconnect and replays the login with the stored credentials. It also updates the player's stream
 * channel and currency balances from server packets. Every server packet is parsed the same way: a
 * slice of the buffer is read into a RespHeader, and code 200 leads to a typed RpcRespone body,
 * otherwise an RpcError body. Player is the shared state, changed by the UI, by messenger handlers
 * and by network callbacks, and Dispose must run to stop the timer and drop the connection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using FenneNia.Client.Interfaces;
using FenneNia.Client.Models;
using FenneNia.Client.Services;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.MVVM;
using MahApps.Metro.Controls;
using Go = MahApps.Metro;
using MsgBox = FenneNia.UI.Controls;
using System.Windows;
using FenneNia.Client.Views;
using CoreLog = FenneNia.Infrastructure.LogerHepler;
using System.Configuration;
using FenneNia.Domain.Service;
using FenneNia.Domain;
using FenneNia.Infrastructure;
using FenneNia.NetCore.Packet;
using FenneNia.Domain.Entity;
using FenneNia.NetCore.Utils;
using FenneNia.NetCore.SocketClient;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Events;
using System.Threading;
using FenneNia.Client.Properties;
using System.ComponentModel.Composition;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.UI.Component;
using FenneNia.UI.Events;
using FenneNia.UI.Controls;


namespace FenneNia.Client.ViewModels
{
    /// <summary>
    /// Property setters rely on BindableBase to raise change notifications. Each messenger handler
    /// is keyed by a string token, so the code that sends to it must use exactly the same token
    /// text.
    /// </summary>
    public class MainWindowViewModel : BindableBase
    {
        #region Members

        /// <summary>
        /// Created with a due time of 0 and a period of 180000 ms, so the first heartbeat goes out
        /// at once and the rest follow every three minutes until Dispose releases it.
        /// </summary>
        private Timer _timer;
        private bool _isShowIm;
        private List<ItemModel> _itemsList;
        private bool _isUnReadMsg;
        private bool _isShowMsgCenter;
        private string _messageCount;
        /// <summary>
        /// Counts heartbeat replies in a row whose code is not 200. Being static, it is shared by
        /// every instance of this view model.
        /// </summary>
        private static int _badHeatCount = 0;
        private readonly ITvService _tvService;
        /// <summary>
        /// Hands the request message from ChangeTvAddress to the asynchronous
        /// ChangeTvAddressAction, which copies IsStartFighting from it into the message it
        /// forwards.
        /// </summary>
        private SetTvStationMsg _tvWindowMsgInfo;
        private PlayerModel _myPlayer;

        #endregion

        #region Instance

        /// <summary>
        /// Player must be assigned before the timer is created, because the timer's first tick runs
        /// at once and HeartBeatCallBack reads Player.Uid.
        /// </summary>
        public MainWindowViewModel(PlayerModel player)
        {
            Player = player;
            PlayerProfile = new PlayerProfileViewModel(player);
            _tvService = new TvService();
            //断网心跳开启
            _timer = new Timer(HeartBeatCallBack, null, 0, 3 * 60 * 1000);
            // The close event can be raised outside the UI thread, so the handler chain reaches
            // the UI only through ShowDisconnectMsgInvoke's dispatcher call.
            Tcp.OnSocketCloseEvent += OnOnSocketCloseEventHandle;
            ShowImCmd = new RelayCommand(ShowIm);
            // Besides any binding, this command is executed directly by the socket close handler.
            ShowDisconnectMsgCmd = new RelayCommand(ShowDisconnectMsgInvoke);
            ShowMsgCenterCmd = new RelayCommand(ShowMsgCenterInvoke);
            ShowPlayerSettingCmd = new RelayCommand(ShowPlayerSettingInvoke);
            EnterGameCmd = new RelayCommand(EnterGameInvoke);
            CloseMainWindowCmd = new RelayCommand(CloseMainWindowInvoke);
            ReloginGameCmd = new RelayCommand(ReloginGameInvoke);
            ChangeTvAddressCmd = new RelayCommand<FenneNia.Domain.Entity.TvStation.SetTvStationMsg>(ChangeTvAddress);

            // The three handlers below let other views push the unread flag, the message-center
            // visibility and the message count into this view model.
            Messenger.Default.Register<bool>(this, "SysUnreadMessage", NotifyUnreadMsgAction);
            Messenger.Default.Register<bool>(this, "ControlCenterStateMessage", NotifyHiddenControlAction);
            Messenger.Default.Register<string>(this, "GetMessageNumberMessage", NotifyGetMsgNbrAction);
            //收到内服发的游戏返点的消息
            Messenger.Default.Register<byte[]>(this, "RechargeDiaMondMsg", HandleNotifRechargeDiaMondMsgAction);
            //打开设置界面
            Messenger.Default.Register<EnumSettingType>(this, "OpenSettingView", OpenSettingViewCallback);
            //积灵签到成功
            Messenger.Default.Register<string>(this, "SignSuccessMsg", SignSuccessCallback);
            //拓提效顾问订单通知
            Messenger.Default.Register<byte[]>(this, "NotifyRefereeOrder", NotifyRefereeOrderAction);
        }

        #endregion

        /// <summary>
        /// Notifies only when a different PlayerModel reference is assigned. Changes to fields of
        /// the current player, such as Status or TvInfo, do not raise a change for Player here.
        /// </summary>
        public PlayerModel Player
        {
            get
            {
                return this._myPlayer;
            }

            set
            {
                if (_myPlayer == value)
                    return;

                _myPlayer = value;
                base.OnPropertyChanged(() => this.Player);
            }
        }
        public PlayerProfileViewModel PlayerProfile { get; private set; }
        public ICommand ChangeTvAddressCmd { get; private set; }
        public ICommand ShowImCmd { get; private set; }
        public ICommand ShowDisconnectMsgCmd { get; set; }
        public ICommand ReconnectCmd { get; set; }
        public ICommand ShowMsgCenterCmd { get; set; }
        public ICommand ShowPlayerSettingCmd { get; set; }
        public ICommand EnterGameCmd { get; set; }
        public ICommand CloseMainWindowCmd { get; set; }
        public ICommand ReloginGameCmd { get; set; }

        public string Version
        {
            get { return string.Format("版本号：{0}", AssemblyInfoUtil.Version); }
        }
        /// <summary>
        /// Built on first read from the Player of that moment and then cached, so assigning a new
        /// Player afterwards does not rebuild the tabs.
        /// </summary>
        public List<ItemModel> ItemsList
        {
            get { return _itemsList ?? (_itemsList = GetItemsList(Player)); }
        }
        public bool IsShowIm
        {
            get { return _isShowIm; }
            set { base.SetProperty(ref _isShowIm, value, "IsShowIm"); }

        }
        public bool IsUnReadMsg
        {
            get { return _isUnReadMsg; }
            set
            {
                SetProperty(ref _isUnReadMsg, value, "IsUnReadMsg");
            }
        }
        public bool IsShowMsgCenter
        {
            get { return _isShowMsgCenter; }
            set
            {
                SetProperty(ref _isShowMsgCenter, value, "IsShowMsgCenter");
            }
        }
        public string MessageCount
        {
            get { return _messageCount; }
            set
            {
                SetProperty(ref _messageCount, value, "MessageCount");
            }
        }

        #region Methods

        public bool IsVerifyModule(string uid)
        {
            return true;
        }
        /// <summary>
        /// Disposes the timer first so no heartbeat fires during the disconnect. Setting the field
        /// to null makes a second Dispose skip the timer step. The socket-close and messenger
        /// handlers are removed too, so a view model left behind by a relogin no longer reacts.
        /// </summary>
        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            Tcp.OnSocketCloseEvent -= OnOnSocketCloseEventHandle;
            Messenger.Default.Unregister(this);
            Messenger.Default.Unregister(PlayerProfile);
            ClientService.Disconnect(true);
        }

        /// <summary>
        /// Handles a server push for a referee order. A reply with code 200, a body and a non-empty
        /// Url moves the player's channel to that Url and tells the TV window to preview it. Any
        /// other reply is ignored without a log entry.
        /// </summary>
        private void NotifyRefereeOrderAction(byte[] bytes)
        {
            // Only this slice goes to RespHeader; the full buffer is deserialized again below for
            // the typed body.
            var byteArray = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref byteArray);

            if (header.Code == 200)
            {
                var response = new RpcRespone<NotifyRefereeOrderEntity>();
                response.Deserialize(ref bytes);
                if (response.Body == null)
                    return;
                if (string.IsNullOrEmpty(response.Body.Url))
                    return;
                // The order-manage notice goes out before TvInfo changes, but the TV window is
                // only told after Url and ChannelId are both set.
                Messenger.Default.Send<bool>(true, "IsOrderManageMessage");
                this.Player.TvInfo.CommonTvUrl = response.Body.Url;
                // Convert.ToInt32 throws OverflowException for a value outside the int range, and
                // FormatException for non-numeric text. Without ChannelInfo the id is -1, as in
                // ChangeTvAddressAction.
                this.Player.TvInfo.ChannelId = response.Body.ChannelInfo == null ? -1 : Convert.ToInt32(response.Body.ChannelInfo.ChannelId);
                Messenger.Default.Send<SetTvStationMsg>(new SetTvStationMsg() { TvOpenType = EnumTvOpenType.Preview, IsChangeTvUrl = true }, "TvSetStatusMsg");
            }

        }
        /// <summary>
        /// Sends the address-change request through the TV service. Send errors reach the error
        /// callback and are shown in a message box, while exceptions thrown here are only logged
        /// with their stack trace. The reply arrives later in ChangeTvAddressAction.
        /// </summary>
        private void ChangeTvAddress(FenneNia.Domain.Entity.TvStation.SetTvStationMsg tvMsg)
        {
            try
            {
                _tvWindowMsgInfo = tvMsg;
                _tvService.ChangeTvAddressRatioArgs(ex =>
                {
                    ShowLoginResult(ex.Message);
                }, ChangeTvAddressAction);
            }
            catch (Exception ex)
            {
                CoreLog.Loger.Error("(Client)MainWindowViewModel.ChangeTvAddress(" + ex.StackTrace + ")");

            }
        }
        /// <summary>
        /// Updates TvInfo from the change reply and then always tells the TV window to force-open a
        /// preview with the new url. For example, a reply with code 500 sets ChannelId to -1 and
        /// ChannelName to an empty string, logs the error, and the preview message is still sent.
        /// </summary>
        private void ChangeTvAddressAction(byte[] bytes)
        {
            var byteArray = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref byteArray);

            if (header.Code == 200)
            {
                var response = new RpcRespone<ChangeTvAddressResp>();
                response.Deserialize(ref bytes);
                var changeResult = response.Body;
                //已经调用过接口，更新直播间Id,新的直播间地址
                Player.TvInfo.CommonTvUrl = changeResult.NewUrl;
                // -1 marks that no channel is known. When ChannelInfo is null only the id is
                // reset, and ChannelName keeps its previous value.
                if (changeResult.ChannelInfo != null)
                {
                    Player.TvInfo.ChannelId = changeResult.ChannelInfo.ChannelId;
                    Player.TvInfo.ChannelName = changeResult.ChannelInfo.ChannelName;
                }
                else
                    Player.TvInfo.ChannelId = -1;

            }
            else
            {
                //失败也给一个识别
                Player.TvInfo.ChannelId = -1;
                Player.TvInfo.ChannelName = "";
                var reault = new RpcRespone<RpcError>();
                reault.Deserialize(ref bytes);
                CoreLog.Loger.Error("(Client)MainWindowViewModel.ChangeTvAddressAction Error Message:" + reault.Body.ErrorMsg);
            }
            //创建一个事件的封装类
            var changetv = new SetTvStationMsg()
            {
                TvOpenType = EnumTvOpenType.Preview,//通知直播窗口加载预览赛事
                IsStartFighting = _tvWindowMsgInfo.IsStartFighting,
                IsRefreshUrl = false,
                IsForceOpen = true,
                IsChangeTvUrl = true
            };
            // Sent on both success and failure, so the TV window reloads either way.
            Messenger.Default.Send<SetTvStationMsg>(changetv, "TvSetStatusMsg");
        }
        /// <summary>
        /// Status.Id changes before the IsInitiative check, so a deliberate close and an unexpected
        /// one update it alike. Only an unexpected close asks the user to reconnect.
        /// </summary>
        private void OnOnSocketCloseEventHandle(object sender, SocketCloseEventArgs e)
        {
            Player.Status.Id = 5;
            //如果是主动断开，就退出
            if (e.IsInitiative)
            {
                return;
            }
            else
            {
                //弹出断开信息
                ShowDisconnectMsgCmd.Execute(null);

            }
        }
        private void ShowDisconnectMsgInvoke()
        {
            // The async lambda runs on the UI thread, so the message box is shown there and the
            // code after the awaited Connect continues there too.
            Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                var result = MetroMessageBox.Show("提示", "与服务器断开连接(＞﹏＜)，是否需要重新连接？",
                    MetroMessageBoxButton.OkCancle,
                    MetroMessageBoxDefaultButton.Button2);

                // Only an OK result reconnects; any other choice leaves the client disconnected.
                if (result == MetroMessageBoxResult.OK)
                {
                    // Address and port are read from app settings on every attempt. ushort.Parse
                    // throws if the port is missing, is not a number or is above 65535; for
                    // example "70000" throws OverflowException.
                    var addr = ConfigurationManager.AppSettings["address"];
                    //这里是重连逻辑
                    var port = ushort.Parse(ConfigurationManager.AppSettings["port"]);
                    // ConnetFailed handles both failure callbacks. On success the stored UserName
                    // and the plain-text password are sent, and the reply goes to LoginRespAction.
                    var isConnected = await ClientService.Connect(addr, port, ConnetFailed, ConnetFailed);

                    //连接到服务器，登录游戏
                    if (isConnected)
                    { ClientService.Login(Player.UserName, Player.Password.ToPlainString(), ex => { ShowLoginResult(ex.Message); }, LoginRespAction); }
                }

            }));
        }
        /// <summary>
        /// Toggles the message center. Opening it clears the unread flag, and the new state is
        /// broadcast in both directions.
        /// </summary>
        private void ShowMsgCenterInvoke()
        {
            IsShowMsgCenter = !IsShowMsgCenter;
            if (IsShowMsgCenter)
            {
                //如果是要展示信息中心则清空未读信息
                IsUnReadMsg = false;
            }
            Messenger.Default.Send<bool>(IsShowMsgCenter, "ReadCenterMessage");
        }
        /// <summary>
        /// Set from other views without re-broadcasting, unlike ShowMsgCenterInvoke, so the two
        /// can't echo each other.
        /// </summary>
        private void NotifyHiddenControlAction(bool isShow)
        {
            IsShowMsgCenter = isShow;
        }
        private void NotifyGetMsgNbrAction(string count)
        {
            MessageCount = count;
        }
        private void NotifyUnreadMsgAction(bool isHas)
        {
            IsUnReadMsg = isHas;
        }
        /// <summary>
        /// The payload is ignored: any sign-in success message marks the player as signed in.
        /// </summary>
        private void SignSuccessCallback(string obj)
        {
            Player.IsSignIn = true;
        }
        /// <summary>
        /// Settings opened by message pass through the same overlay check as the settings command.
        /// </summary>
        private void OpenSettingViewCallback(EnumSettingType settingType)
        {
            ShowPlayerSetting(settingType);
        }
        /// <summary>
        /// The failure text passed in is ignored; the box always shows the same fixed text.
        /// </summary>
        private void ConnetFailed(string message)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MetroMessageBox.Show("提示", "连接服务器失败！ (＞﹏＜)",
                                  MetroMessageBoxButton.OkCancle, MetroMessageBoxDefaultButton.Button2);
            }));
        }
        /// <summary>
        /// Callers include network callbacks, so the box is queued on the UI dispatcher rather than
        /// shown directly.
        /// </summary>
        private void ShowLoginResult(string message)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MetroMessageBox.Show("提示", message);
            }));
        }
        /// <summary>
        /// A failed login shows the server's error text and leaves Status.Id as the close handler
        /// set it. A successful one resets Status.Id and asks listeners to reload the buddy list.
        /// </summary>
        private void LoginRespAction(byte[] bytes)
        {
            var byteArray = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref byteArray);

            if (header.Code != 200)
            {
                var result = new RpcRespone<RpcError>();
                result.Deserialize(ref bytes);
                ShowLoginResult(result.Body.ErrorMsg);
                return;
            }
            Player.Status.Id = 0;
            Messenger.Default.Send<int>(0, "ReloadBuddyListMsg");
        }

        /// <summary>
        /// Runs on a thread-pool thread. Exceptions are logged here, because an unhandled exception
        /// in a timer callback ends the process.
        /// </summary>
        private void HeartBeatCallBack(object state)
        {
            try
            {
                long uid = Player.Uid;
                ClientService.HeartBeatKeep(uid, ex =>
                {
                    OnException(ex.Message);
                }, HeartBeatResp);
            }
            catch (Exception ex)
            {
                CoreLog.Loger.ErrorFormat("(Client)HeartBeat Packet Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// For example, three failing replies in a row log counts 1, 2 and 3, and the next reply
        /// with code 200 sets the count back to 0.
        /// </summary>
        private void HeartBeatResp(byte[] bytes)
        {
            var byteArray = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref byteArray);
            if (header.Code != 200)
            {
                _badHeatCount++;
                CoreLog.Loger.ErrorFormat("(Client)HeartBeat Packet Response Failed. {0}", _badHeatCount);
            }
            else
            {
                _badHeatCount = 0;
            }
        }

        private void OnException(string message)
        {
            CoreLog.Loger.ErrorFormat("(Client)HeartBeat Packet Response Exception. {0}", message);
        }
        /// <summary>
        /// NickName values are the navigation keys; EnterGameInvoke sends "Games" to match the
        /// first tab. A referee gets six tabs, with "Referees" fourth, and every other player type
        /// gets the remaining five in the same order.
        /// </summary>
        private List<ItemModel> GetItemsList(PlayerModel player)
        {
            var lists = new List<ItemModel>();

            if (player.Type == EnumPlayerType.Referee)
            {
                lists.Add(new ItemModel { DisplayName = "游戏库", NickName = "Games" });
                lists.Add(new ItemModel { DisplayName = "赛事", NickName = "Race" });
                lists.Add(new ItemModel { DisplayName = "俱乐部", NickName = "Club" });
                lists.Add(new ItemModel { DisplayName = "主播", NickName = "Referees" });
                lists.Add(new ItemModel { DisplayName = "活动", NickName = "Activities" });
                lists.Add(new ItemModel { DisplayName = "商城", NickName = "Mall" });
            }
            else
            {   
                lists.Add(new ItemModel { DisplayName = "游戏库", NickName = "Games" });
                lists.Add(new ItemModel { DisplayName = "赛事", NickName = "Race" });
                lists.Add(new ItemModel { DisplayName = "俱乐部", NickName = "Club" });
                lists.Add(new ItemModel { DisplayName = "活动", NickName = "Activities" });
                lists.Add(new ItemModel { DisplayName = "商城", NickName = "Mall" });
            }

            return lists;
        }
        private void ShowIm()
        {
            IsShowIm = !_isShowIm;
        }
        /// <summary>
        /// Acts only on a visible, minimized main window. A hidden or already normal window is left
        /// as it is.
        /// </summary>
        private void ActivateMainView()
        {
            var mainView = Application.Current.MainWindow as MetroWindow;
            if (mainView != null && mainView.Visibility == Visibility.Visible)
            {
                if (mainView.WindowState == WindowState.Minimized)
                {
                    mainView.Activate();
                    mainView.WindowState = WindowState.Normal;
                    mainView.Show();
                }
            }
        }
        /// <summary>
        /// Restores the window first so the switch to the "Games" tab is visible.
        /// </summary>
        private void EnterGameInvoke()
        {
            ActivateMainView();
            Messenger.Default.Send<string>("Games", "NavigationTopMsg");
        }
        private void ShowPlayerSettingInvoke()
        {
            ShowPlayerSetting(EnumSettingType.None);
        }
        /// <summary>
        /// Nothing opens while a MahApps overlay is shown on the main window. ShowDialog blocks
        /// until the settings window closes, and setting the owner keeps it centered over the main
        /// window.
        /// </summary>
        private void ShowPlayerSetting(EnumSettingType settingType)
        {
            var mainView = Application.Current.MainWindow as MetroWindow;
            if (mainView != null && mainView.IsOverlayVisible() != true)
            {
                ActivateMainView();
                var playerSettingView = new PlayerSettingView(settingType, Player)
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                playerSettingView.ShowDialog();
            }
        }
        /// <summary>
        /// The login view is created and initialised before the main window closes, and the main
        /// window is hidden first so it doesn't flash. ShowDialog then holds control until login
        /// ends.
        /// </summary>
        private void ReloginGameInvoke()
        {
            try
            {
                var mainView = Application.Current.MainWindow as MainWindow;
                if (mainView != null && mainView.IsOverlayVisible() != true)
                {
                    ActivateMainView();

                    mainView.Visibility = Visibility.Hidden;
                    var loginView = new LoginView();
                    loginView.InitData();
                    mainView.Close();
                    loginView.ShowDialog();
                }
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Uses the same overlay check as the settings, so the window stays open while an overlay
        /// dialog is shown.
        /// </summary>
        private void CloseMainWindowInvoke()
        {
            var mainView = Application.Current.MainWindow as MetroWindow;
            if (mainView != null && mainView.IsOverlayVisible() != true)
            {
                ActivateMainView();
                mainView.Close();
            }
        }
        /// <summary>
        /// Applies a pushed recharge to the balances: Diamond goes to Player.Diamond and Gold goes
        /// to Player.Wealth. Dispatcher.Invoke runs the update on the UI thread and waits for it,
        /// because these properties are bound to the view. A reply other than 200 has its error
        /// body read and nothing else happens.
        /// </summary>
        private void HandleNotifRechargeDiaMondMsgAction(byte[] bytes)
        {
            var byteArray = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref byteArray);

            if (header.Code == 200)
            {
                var response = new RpcRespone<NotifyRechargeResp>();
                response.Deserialize(ref bytes);
                var messageInfo = response.Body;
                Application.Current.Dispatcher.Invoke(() =>
                    {
                        Player.Diamond = messageInfo.Diamond;
                        Player.Wealth = messageInfo.Gold;
                    });
            }
            else
            {
                var result = new RpcRespone<RpcError>();
                result.Deserialize(ref bytes);
            }
        }
        #endregion
    }
}
