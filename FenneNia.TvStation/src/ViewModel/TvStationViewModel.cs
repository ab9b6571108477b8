/*
 * Drives one live-stream channel window for either a viewer or the host. OpenWindowType and a
 * comparison of the player's Uid with the channel's ChannelId choose which behavior runs. Joining
 * updates the page URL and tab list on the UI thread, then either marks a viewer joined at once or
 * asks the service to join a host channel; quitting picks among dissolve, stop-status and quit
 * calls, and their responses set IsJoinChannelSuccess. Chat sends, gift tips and the gift
 * configuration go out through the services, and each response is a byte buffer whose header code
 * chooses between a typed body and an RpcError. Incoming chat, tip and end-of-stream notices
 * arrive through Messenger registrations made in the constructor and released by
 * UnregisterMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.LOL;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.TvStation.Interfaces;
using FenneNia.TvStation.Model;
using FenneNia.TvStation.Service;
using FenneNia.UI.Controls;

namespace FenneNia.TvStation.ViewModel
{
    /// <summary>
    /// Holds the state bound by the channel window. Most setters go through SetProperty so the
    /// bound view refreshes, and the flags that have derived inverse properties raise both changes
    /// together.
    /// </summary>
    public class TvStationViewModel : BindableBase
    {
        /// <summary>
        /// Text in the chat input box. It is only written through the MsgContent setter, so the
        /// "$", space and bad-word filtering applies to every value stored here.
        /// </summary>
        private string _msgContent;
        private string _sentContent;
        private string _webUrl;

        private bool _isCompleted;

        /// <summary>
        /// Starts true so the setup prompt is shown until JoinChannelTvChannel finds a configured
        /// URL.
        /// </summary>
        private bool _isTvStationUrlNull = true;

        private PlayerModel _player;
        /// <summary>
        /// Assigned only in the constructor and never replaced, so the null checks before gift
        /// requests always pass.
        /// </summary>
        private ITvStationService _tvStationService;
        private ObservableCollection<CommandModel> _moduleList;
        private bool _isDisplayIm;
        private bool _isDisplayGift;
        private bool _isDisplayContribution;
        private bool _isDisplayGiftList;
        private CommandModel _selectModule;
        private string _resDescription;
        /// <summary>
        /// Cooldown clock for chat: started only after the server confirms a send, and reset when
        /// the next send is accepted.
        /// </summary>
        private Stopwatch _watch = new Stopwatch();
        /// <summary>
        /// Cooldown length in whole seconds, compared against the stopwatch in SendMessageInvoke.
        /// </summary>
        private readonly int _sendMsgSpan = 5;
        private List<int> _numberCollection;

        /// <summary>
        /// Guard read by QuitChannelTvChannel. It is set by the join and quit responses, or
        /// directly for a viewer.
        /// </summary>
        private bool _isJoinChannelSuccess = false;


        private ObservableCollection<GiftConfigViewModel> _giftConfigCollection;

        #region 构造函数
        public TvStationViewModel(PlayerModel player)
        {
            _player = player;
            _tvStationService = new TvStationService();
            this.RewardGiftCmd = new RelayCommand<GiftConfigViewModel>(RewardGift);
            this.RewardOneGiftCmd = new RelayCommand<GiftConfigViewModel>(RewardOneGift);
            this.RefreshGiftNumCmd = new RelayCommand<GiftConfigViewModel>(RefreshGiftInvoke);
            // The gift configuration request is issued here, so GiftConfigCollection and
            // NumberCollection fill in asynchronously once the response arrives.
            GetRewardGiftConfig();
            SendMessageCmd = new RelayCommand(SendMessageInvoke);
            // Each key routes server pushes to one handler, and the handlers stay active until
            // UnregisterMessage removes them.
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);
            Messenger.Default.Register<byte[]>(this, "RewardGiftMsg", GetRewardGiftMessageInvoke);
            Messenger.Default.Register<byte[]>(this, "NotifyEndLiveMsg ", EndLiveMessageInvoke);

        }
        #endregion
        #region 属性


        public ICommand SendMessageCmd { get; set; }

        public ICommand RefreshGiftNumCmd { get; set; }

        public ICommand RewardGiftCmd { get; set; }

        public ICommand RewardOneGiftCmd { get; set; }

        /// <summary>
        /// Optional; every callback that adds to the chat or gift lists checks it for null and
        /// otherwise drops the entry.
        /// </summary>
        public ITvBrowserView View { get; set; }

        public string ResDescription
        {
            get { return _resDescription; }
            // Every assignment, even of unchanged text, queues a message box showing the new
            // value. BeginInvoke lets this be set from service callbacks off the UI thread without
            // waiting for the box.
            set
            {
                SetProperty(ref _resDescription, value);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    MetroMessageBox.Show("提示", value);
                }));
            }
        }


        public string WebUrl
        {
            get { return _webUrl; }
            // The change is raised by name on every assignment, including the same URL.
            // JoinChannelTvChannel avoids a reload by assigning only when the URL differs.
            set
            {
                _webUrl = value;
                OnPropertyChanged("WebUrl");

            }
        }

        /// <summary>
        /// Read but never set by this class, so the owner must set it before calling
        /// JoinChannelTvChannel. It picks the viewer or host path in join, quit and end-live
        /// handling.
        /// </summary>
        public EnumTvOpenType OpenWindowType { get; set; }


        public bool IsJoinChannelSuccess
        {
            get
            {
                return _isJoinChannelSuccess;
            }
            set
            {
                SetProperty(ref _isJoinChannelSuccess, value);
            }
        }


        /// <summary>
        /// 未设置提示设置按钮显示 和 明星栏
        /// </summary>
        public bool IsTvStationUrlNull
        {
            get
            {
                return _isTvStationUrlNull;
            }
            // The inverse IsNotNullTvStationUrl has no field of its own, so its change is raised
            // here.
            set
            {
                SetProperty(ref _isTvStationUrlNull, value);
                OnPropertyChanged(() => IsNotNullTvStationUrl);
            }
        }


        public bool IsNotNullTvStationUrl
        {
            get
            {
                return !_isTvStationUrlNull;
            }
        }

        /// <summary>
        /// 打赏礼物 数量 
        /// </summary>
        public List<int> NumberCollection
        {
            // Holds the selectable tip quantities taken from the gift configuration response.
            get { return _numberCollection; }
            set
            {
                SetProperty(ref _numberCollection, value);
            }
        }

        /// <summary>
        /// 判断web页面是否加载完成
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
            // IsNotCompleted is computed from this flag, so its change is raised together with it.
            set
            {
                SetProperty(ref _isCompleted, value);
                OnPropertyChanged(() => IsNotCompleted);
            }
        }

        public bool IsNotCompleted
        {
            get
            {
                return !IsCompleted;
            }
        }


        /// <summary>
        /// 打赏礼物集合
        /// </summary>
        public ObservableCollection<GiftConfigViewModel> GiftConfigCollection
        {
            get
            {
                return _giftConfigCollection;
            }
            set
            {
                SetProperty(ref _giftConfigCollection, value);

            }
        }

        public ObservableCollection<CommandModel> ModuleList
        {
            // Created lazily and never replaced, so bindings to it stay valid while InitModule
            // clears and refills it.
            get
            {
                if (_moduleList == null)
                {
                    _moduleList = new ObservableCollection<CommandModel>();

                }
                return _moduleList;

            }
        }

        public CommandModel SelectModule
        {
            get
            {
                return _selectModule;
            }
            // Tab Id 1 shows chat, 2 the tip records and 3 the contribution board, and each case
            // turns the other two panels off. Null or any other Id leaves the panel flags as they
            // were, but the value is still stored.
            set
            {
                if (value != null)
                {
                    if (value.Id == 1)
                    {
                        IsDisplayIm = true;
                        IsDisplayGift = false;
                        IsDisplayContribution = false;
                    }
                    if (value.Id == 2)
                    {
                        IsDisplayIm = false;
                        IsDisplayGift = true;
                        IsDisplayContribution = false;
                    }
                    if (value.Id == 3)
                    {
                        IsDisplayIm = false;
                        IsDisplayGift = false;
                        IsDisplayContribution = true;
                    }
                }
                SetProperty(ref _selectModule, value);
            }
        }



        /// <summary>
        /// 信息框架
        /// </summary>
        public string MsgContent
        {
            get
            {
                return _msgContent;
            }
            set
            {
                // Removes every "$" and every space before filtering, so "a b$c" is stored as
                // "abc". An empty result skips the bad-word filter, which is how clearing with ""
                // passes through.
                value = value.Replace("$", "").Replace(" ", "");
                if (!string.IsNullOrEmpty(value))
                {
                    value = FilterBadWord.Intiance.Filter(value);
                }
                SetProperty(ref _msgContent, value);
            }
        }



        public bool IsDisplayIm
        {
            get
            {
                return _isDisplayIm;
            }
            set
            {
                SetProperty(ref _isDisplayIm, value);
            }
        }

        public bool IsDisplayGift
        {
            get
            {
                return _isDisplayGift;
            }
            set
            {
                SetProperty(ref _isDisplayGift, value);
            }
        }



        public bool IsDisplayContribution
        {
            get
            {
                return _isDisplayContribution;
            }
            set
            {
                SetProperty(ref _isDisplayContribution, value);
            }
        }


        /// <summary>
        /// True for viewers, who can tip, and false for the host; set by InitModule.
        /// </summary>
        public bool IsDisplayGiftList
        {
            get
            {
                return _isDisplayGiftList;
            }
            set
            {
                SetProperty(ref _isDisplayGiftList, value);
            }

        }
        #endregion


        #region 方法
        /// <summary>
        /// 加入 电视台 频道
        /// </summary>
        public void JoinChannelTvChannel()
        {
            try
            {
                // The UI block is queued with BeginInvoke, so the role switch below may run before
                // the URL and tabs are updated. With no CommonTvUrl, only the setup prompt is
                // shown and no tabs are built.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (string.IsNullOrEmpty(_player.TvInfo.CommonTvUrl))
                    {
                        //未设置提示设置按钮显示 
                        IsTvStationUrlNull = true;
                    }
                    else
                    {
                        IsTvStationUrlNull = false;
                        
                        InitModule();

                        //加载电视台 app
                        if (WebUrl != _player.TvInfo.CommonTvUrl)
                        {
                            // The page reloads only when the URL changes, so rejoining the same
                            // channel keeps the loaded page and its IsCompleted state.
                            IsCompleted = false;
                            WebUrl = _player.TvInfo.CommonTvUrl;
                        }
                        Loger.Debug("*****URL:" + _player.TvInfo.CommonTvUrl + "*****");
                    }

                }));

                switch (OpenWindowType)
                {
                    // A viewer makes no join request: the chat box is cleared and the channel is
                    // treated as joined immediately.
                    case EnumTvOpenType.PlayerType://作为玩家角色 进入电视台
                        MsgContent = "";
                        IsJoinChannelSuccess = true;
                        break;
                    case EnumTvOpenType.AnchorType://作为主播角色 进入电视台
                        // A host-type window asks to join only when ChannelId is positive.
                        // Otherwise IsJoinChannelSuccess stays as it was, and a later quit may be
                        // skipped.
                        if (_player.TvInfo.ChannelId > 0)
                        {
                            _tvStationService.JoinAnchorChannelArgs(_player.TvInfo.ChannelId, ex => { OnExceptionAction(ex.Message); }, JoinChannelTvChannelAction);
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception e)
            {
                Loger.Error("(Client)TvStationViewModel.JoinChannelTvChannel(" + e.StackTrace + ")");
            }

        }

        /// <summary>
        /// 退出 电视台 频道 
        /// </summary>
        public void QuitChannelTvChannel()
        {
            // Nothing is sent unless a join succeeded, so closing a window that never joined makes
            // no server calls.
            if (IsJoinChannelSuccess)
            {
                try
                {
                    switch (OpenWindowType)
                    {
                        case EnumTvOpenType.PlayerType://作为玩家角色 进入电视台
                            // For a viewer, DissolveAnchorArgs is the only call, and its response
                            // goes to QuitChannelTvChannelAction like the others.
                            _tvStationService.DissolveAnchorArgs(_player.TvInfo.ChannelId, ex => { OnExceptionAction(ex.Message); }, QuitChannelTvChannelAction);
                            break;
                        case EnumTvOpenType.AnchorType://作为主播角色 进入电视台
                            //修改电视台 解说中 状态 为 停止解说
                            if (_player.Uid == _player.TvInfo.ChannelId)
                            {
                                // When the host owns the channel, a local stop notice is sent
                                // first, then the status is set with 2 and the channel is
                                // dissolved. Both responses land in QuitChannelTvChannelAction, so
                                // IsJoinChannelSuccess ends up reflecting whichever arrives last.
                                Messenger.Default.Send(false, "StopTvLivStatusMsg");
                                _tvStationService.SetTvChannelStatusStopArgs(2, ex => { OnExceptionAction(ex.Message); }, QuitChannelTvChannelAction);
                                _tvStationService.DissolveAnchorArgs(_player.TvInfo.ChannelId, ex => { OnExceptionAction(ex.Message); }, QuitChannelTvChannelAction);
                            }
                            else
                            {
                                // A host-type window on someone else's channel only leaves it.
                                _tvStationService.QuitAnchorChannelArgs(_player.TvInfo.ChannelId, ex => { OnExceptionAction(ex.Message); }, QuitChannelTvChannelAction);
                            }
                            break;
                        default:
                            break;
                    }

                }
                catch (Exception e)
                {
                    Loger.Error("(Client)MainWindowViewModel.ChangeTvAddress(" + e.StackTrace + ")");
                }
            }
        }

        public void OnExceptionAction(string messsage)
        {
            // Service exceptions end up here and are shown to the user through the ResDescription
            // message box.
            ResDescription = messsage;

        }

        public void UnregisterMessage()
        {
            // Removes all three registrations made in the constructor at once.
            Messenger.Default.Unregister(this);
        }
        private void EndLiveMessageInvoke(byte[] bytes)
        {
            // Every response handler reads the header first and uses its Code to decide whether
            // the rest of the buffer is the expected body or an RpcError.
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);
            if (head.Code == 200)
            {
                var msg = new RpcRespone<NotifyChannel>();
                msg.Deserialize(ref bytes);
                var body = msg.Body;
                if (body == null)
                {
                    return;
                }

                // Tells the window owner through "TvSetStatusMsg" to refresh the URL without
                // forcing the window open.
                SetTvStationMsg setTvStationMsg = new SetTvStationMsg();
                setTvStationMsg.IsForceOpen = false;
                setTvStationMsg.IsRefreshUrl = true;
                switch (OpenWindowType)
                {

                    case EnumTvOpenType.AnchorType:
                        setTvStationMsg.TvOpenType = EnumTvOpenType.AnchorType;
                        // The host who ended the stream ignores its own notice; only other
                        // host-type windows are told to refresh.
                        if (body.FromId != _player.Uid)
                        {
                            Messenger.Default.Send(setTvStationMsg, "TvSetStatusMsg");
                        }

                        break;
                    case EnumTvOpenType.PlayerType:
                        setTvStationMsg.TvOpenType = EnumTvOpenType.PlayerType;
                        setTvStationMsg.IsNeedCloseTvWindow = true;
                        Messenger.Default.Send(setTvStationMsg, "TvSetStatusMsg");
                        // Invoke blocks this handler until the notice box is dismissed, after the
                        // close request has already been sent.
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {

                            MetroMessageBox.Show("接待/用户，已取消一对一接待或结束。");
                        }));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // On failure the body is an RpcError, and only its message is logged.
                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                Loger.ErrorFormat("(Client)Player Wealth Message Error. {0}", e.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 退出电视台 响应消息
        /// </summary>
        /// <param name="bytes"></param>
        private void QuitChannelTvChannelAction(byte[] bytes)
        {
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);

            // A failed quit keeps the joined flag true, so a later QuitChannelTvChannel call still
            // passes its guard and can try again.
            if (head.Code != 200)
            {
                IsJoinChannelSuccess = true;
                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                Loger.ErrorFormat("(Client)MainWindowViewModel.QuitChannelTvChannelAction(" + e.Body.ErrorMsg + ")");
            }
            else
            {
                IsJoinChannelSuccess = false;
            }
        }

        /// <summary>
        /// 加入电视台 响应消息
        /// </summary>
        /// <param name="bytes"></param>
        private void JoinChannelTvChannelAction(byte[] bytes)
        {
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);
            // The input box is cleared whether or not the join succeeded.
            MsgContent = "";
            if (head.Code == 200)
            {
                //Join Successful.
                IsJoinChannelSuccess = true;
            }
            else
            {
                // Code 403 is also treated as joined, so a quit is still attempted later; every
                // other failure leaves the channel marked as not joined.
                IsJoinChannelSuccess = (head.Code == 403 ? true : false);
                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                Loger.ErrorFormat("(Client)MainWindowViewModel.JoinChannelTvChannelAction(" + e.Body.ErrorMsg + ")");
            }
        }

        private void RefreshGiftInvoke(GiftConfigViewModel model)
        {
            // Resets the chosen quantity on one gift tile to zero, so RewardGift sends nothing for
            // it until a new number is picked.
            model.GiftNumber = 0;
        }
        private void PopMessageBox(string content)
        {
            // Invoke runs the box synchronously on the UI thread, so the calling response handler
            // waits until it is closed.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MetroMessageBox.Show(content);
            });
        }
        #region 与服务进行通信
        /// <summary>
        /// 获取打赏礼物配置
        /// </summary>
        private void GetRewardGiftConfig()
        {
            // The request goes through the static RewardService; the _tvStationService check only
            // gates whether it is sent.
            if (_tvStationService != null)
            {
                RewardService.GetRewardGiftConfig(ex =>
                {

                    OnExceptionAction(ex.Message);
                }, this.GetRewardGiftConfigResp);
            }

        }


        private void GetRewardGiftConfigResp(byte[] bytes)
        {
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);
            if (head.Code == 200)
            {
                var msg = new RpcRespone<RewardGiftConfigResp>();
                msg.Deserialize(ref bytes);
                if (msg.Body == null)
                {
                    return;
                }
                // Each gift's Photo becomes prefix + "/" + file name, so prefix "P" and photo
                // "a.png" give "P/a.png".
                var pre = msg.Body.GiftUrlPrefix;

                ObservableCollection<GiftConfigViewModel> collection = new ObservableCollection<GiftConfigViewModel>();
                foreach (var gift in msg.Body.GiftSettings)
                {
                    collection.Add(new GiftConfigViewModel
                    {
                        Desc = gift.Desc,
                        Gold = gift.Gold,
                        Id = gift.Id,
                        Name = gift.Name,
                        Photo = pre + "/" + gift.Photo,
                        Prestige = gift.Prestige
                    });
                }
                // The collection is replaced as a whole rather than updated in place, so one
                // change notification refreshes the gift list.
                GiftConfigCollection = collection;
                // Only the Number of each GiftNumber entry is kept, in server order, as the
                // quantities offered for tipping.
                List<int> numberList = msg.Body.GiftNumber.Select(num => num.Number).ToList();
                NumberCollection = numberList;
            }
            else
            {
                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                Loger.ErrorFormat("(TakeoverViewModel)RewardGift.GetRewardGiftConfigResp(" + e.Body.ErrorMsg + ")");
            }
        }
        #endregion
        private void InitModule()
        {
            // Cleared first so repeated joins do not duplicate tabs.
            ModuleList.Clear();

            CommandModel commandModel = new CommandModel
            {
                Id = 1,
                Name = "聊天记录"
            };
            ModuleList.Add(commandModel);
            // The host (Uid equals ChannelId) gets chat plus tip records and no gift list. A
            // viewer gets chat plus the contribution board and the gift list.
            if (_player.TvInfo.ChannelId == _player.Uid)
            {
                IsDisplayGiftList = false;
                commandModel = new CommandModel
                {
                    Id = 2,
                    Name = "打赏记录"
                };
                ModuleList.Add(commandModel);
            }
            else
            {
                IsDisplayGiftList = true;
                commandModel = new CommandModel
                {
                    Id = 3,
                    Name = "贡献榜"
                };
                ModuleList.Add(commandModel);
            }
            // Selecting the chat tab through the property also sets the display flags, so chat is
            // shown after every init.
            SelectModule = ModuleList[0];

        }
        private void SendMessageInvoke()
        {
            try
            {
                // Integer division truncates, so 3400 ms counts as 3 seconds; with the 5-second
                // span the user is told 2 remain, and sending opens again at 5000 ms. A stopped
                // watch always allows the send, which covers the first message.
                int span = (int)_watch.ElapsedMilliseconds / 1000;
                if (!_watch.IsRunning || span >= _sendMsgSpan)
                {
                    // The clock is cleared here and restarted only in SendMessageRespAction on
                    // success, so a rejected or failed send starts no cooldown.
                    _watch.Reset();
                    _watch.Stop();
                    string content = (_msgContent ?? "").TrimStart(' ');
                    // Line breaks are removed; an empty result sends nothing and leaves the box as
                    // it is.
                    content = content.Replace("\r\n", "");
                    if (string.IsNullOrEmpty(content))
                        return;
                    {
                        _sentContent = MsgContent;
                        _tvStationService.SendAnchorMsgArgs(content, ex => { OnExceptionAction(ex.Message); }, SendMessageRespAction);

                    }
                }
                else
                {
                    // The remaining whole seconds are passed to the view as the message text, for
                    // example "2".
                    var laveTs = (_sendMsgSpan - span).ToString();
                    MessageModel model = new MessageModel
                    {
                        Content = laveTs
                    };

                    if (View != null)
                    {
                        View.AddSendMsgTime(model);
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception during sending is shown to the user through ResDescription.
                ResDescription = e.Message;
            }
        }
        /// <summary>
        /// 接收发送消息响应
        /// </summary>
        /// <param name="bytes"></param>
        private void SendMessageRespAction(byte[] bytes)
        {
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);
            if (head.Code == 200)
            {

                // The local echo uses MsgContent as it was when the request was sent.
                MessageModel model = new MessageModel
                {
                    Uid = _player.Uid,
                    FromName = _player.NickName,
                    Content = _sentContent,

                };
                if (View != null)
                {
                    View.AddMsgToView(model);
                }

                // Starting the clock here begins the cooldown. Clearing the box afterwards goes
                // through the filtered setter.
                _watch.Start();
                if (MsgContent == _sentContent) MsgContent = string.Empty;
            }
            else
            {
                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                ResDescription = e.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// 接受聊天消息响应
        /// </summary>
        /// <param name="bytes"></param>
        private void RecvChatMsgAction(byte[] bytes)
        {
            // The whole buffer is deserialized as a RecvMessage, and a null body is ignored.
            var msg = new RpcRespone<RecvMessage>();
            msg.Deserialize(ref bytes);
            if (msg.Body != null)
            {
                var rMsg = msg.Body;
                // Only messages of type 0x0035 are shown; all others are dropped.
                if (rMsg.MsgType != 0x0035)
                {
                    return;
                }
                // Own messages are skipped because SendMessageRespAction already added them to the
                // view locally on success.
                if (rMsg.From == _player.Uid)//自己发送的消息
                {
                    return;
                }
                MessageModel model = new MessageModel
                {
                    FromName = rMsg.FromName,
                    Uid = (int)rMsg.From,
                    Content = rMsg.Text,
                };

                if (View != null)
                {
                    View.AddMsgToView(model);
                }
            }
        }

        /// <summary>
        /// 接受礼物打赏消息响应
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRewardGiftMessageInvoke(byte[] bytes)
        {
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);
            if (head.Code == 200)
            {
                var msg = new RpcRespone<RewardMsgReq>();
                msg.Deserialize(ref bytes);
                
                // Body types 0 and 2 produce no entry; only other types are shown.
                if (msg.Body ==null || msg.Body.Type ==0)
                    return;
                if (msg.Body.Type == 2)
                    return;
                // For example, GiftName "Rose" with GiftNumber 3 yields "打赏  Rose*  3".
                string content = "打赏  " + msg.Body.GiftName + "*  " + msg.Body.GiftNumber;

                MessageModel model = new MessageModel
                {
                    FromName = msg.Body.OperationName,
                    Content = content,
                };

                if (View != null)
                {
                    // The host sees tips in the flow-document list; viewers see them in the gift
                    // view.
                    if (_player.Uid == _player.TvInfo.ChannelId)
                    {
                        View.AddFlowDocGift(model);
                    }
                    else
                    {
                        View.AddGiftToView(model);
                    }

                }
            }
            else
            {

                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                Loger.Error("(TakeoverViewModel)RewardGift.GetRewardGiftMessageInvoke(Message Error " +
                    e.Body.ErrorMsg + ")");
            }
        }

        #region 执行动作
        /// <summary>
        /// 单次打赏礼物
        /// </summary>
        /// <param name="giftModel"></param>
        private void RewardOneGift(GiftConfigViewModel giftModel)
        {
            try
            {
                // The quantity is forced to 1, so the GiftNumber check below always passes; Gold
                // and Prestige must still be non-empty.
                giftModel.GiftNumber = 1;
                if (_tvStationService != null && !string.IsNullOrEmpty(giftModel.Gold) &&
                    !string.IsNullOrEmpty(giftModel.Prestige) && giftModel.GiftNumber != 0)
                {
                    long giftId = giftModel.Id;
                    int num = giftModel.GiftNumber;
                    long anchorId = _player.TvInfo.ChannelId;//主播id
                    RewardService.SendRewardGiftReq(giftId, num, anchorId, ex =>
                    {

                        OnExceptionAction(ex.Message);
                    }, this.SendRewardGiftResp);
                    // The number is reset right after the request is issued and before any
                    // response, so the tile returns to zero whatever the outcome.
                    giftModel.GiftNumber = 0;

                }
            }
            catch (Exception e)
            {
                // Errors here are only logged with their stack trace; the user sees a message only
                // when the service reports through OnExceptionAction.
                Loger.Error("(Client)TvStationViewModel.RewardOneGift(" + e.StackTrace + ")");

            }
        }



        /// <summary>
        /// 打赏礼物
        /// </summary>
        /// <param name="giftModel"></param>
        private void RewardGift(GiftConfigViewModel giftModel)
        {
            try
            {
                // Uses whatever quantity is already on the tile, and zero sends nothing. Unlike
                // RewardOneGift, the number is left as it was after sending.
                if (_tvStationService != null && !string.IsNullOrEmpty(giftModel.Gold) &&
                    !string.IsNullOrEmpty(giftModel.Prestige) && giftModel.GiftNumber != 0)
                {
                    long giftId = giftModel.Id;
                    int num = giftModel.GiftNumber;
                    long anchorId = _player.TvInfo.ChannelId;//主播id
                    RewardService.SendRewardGiftReq(giftId, num, anchorId, ex =>
                    {

                        OnExceptionAction(ex.Message);
                    }, this.SendRewardGiftResp);

                }
            }
            catch (Exception e)
            {
                Loger.Error("(Client)TvStationViewModel.RewardGift(" + e.StackTrace + ")");

            }
        }

        private void SendRewardGiftResp(byte[] bytes)
        {
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref header);
            // Success needs no action here.
            if (head.Code == 200)
            {

            }
            else
            {
                var e = new RpcRespone<RpcError>();
                e.Deserialize(ref bytes);
                Loger.ErrorFormat("(TakeoverViewModel)RewardGift.SendRewardGiftResp(" + e.Body.ErrorMsg + ")");

                // Known failure codes map to fixed notices, and 401 also sends "ChangeGoldMsg".
                // Any other code shows the server's own ErrorMsg.
                switch (head.Code)
                {
                    case 404:
                        PopMessageBox("无用财富信息！");
                        break;
                    case 401:
                        PopMessageBox("您的金币不足！");
                        //金币不足 自动到账户信息 界面
                        MessageManager.SendMessage("ChangeGoldMsg");
                        break;
                    case 402:
                        PopMessageBox("无比赛信息！");
                        break;
                    case 403:
                        PopMessageBox("无手续费配置信息！");
                        break;
                    case 405:
                        PopMessageBox("无裁判信息！");
                        break;
                    case 502:
                        PopMessageBox("打赏失败！");
                        break;
                    case 406:
                        PopMessageBox("无礼物配置信息！");
                        break;
                    default:
                        PopMessageBox(e.Body.ErrorMsg);

                        break;
                }

            }
        }

        #endregion


        #endregion

    }
}
