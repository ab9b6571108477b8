/*
 * Runs one chat window's logic for a friend, club, team or private-channel conversation, choosing
 * its behaviour from Buddy.BuddyMode. The constructor wires commands, fills the TV image list and
 * sets the panel flags, and it joins a private channel or requests a member list. Every server
 * call through ImService takes a shared error callback and a reply handler. Each handler slices a
 * RespHeader off the raw bytes and branches on its Code, then moves any UI change onto the
 * application dispatcher. Two timers share the state: a DispatcherTimer clears status text after 3
 * seconds, and a System.Timers.Timer polls a private channel's online count.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Timers;
using FenneNia.Domain;
using FenneNia.Domain.Entity.IM;
using FenneNia.IM.Interfaces;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Domain.Models;
using FenneNia.IM.Models;
using FenneNia.Domain.Service;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Domain.Entity.Club;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Resources;
using FenneNia.UI.Controls;
using FenneNia.Domain.Entity.Club.Team;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.IM.ViewModels
{
    /// <summary>
    /// Class ChatViewModel.
    /// </summary>
    public class ChatViewModel : BindableBase
    {
        #region Fields

        /// <summary>
        /// Holds the input text only after the SendMessage setter has removed every "$" and passed
        /// non-empty text through FilterBadWord.
        /// </summary>
        private string _sendMessage;
        /// <summary>
        /// Status line text. ShowResDescription sets it and starts _timer so it clears itself,
        /// while some error paths assign it directly and it then stays until something else
        /// replaces it.
        /// </summary>
        private string _resDescription;
        private bool _isDisplayGroupList;
        private bool _isdisplayPeople;
        private bool _isDisplayStatus;
        /// <summary>
        /// Created lazily by the GroupBuddyList getter. The member-list reply handlers always
        /// rebuild it on the UI dispatcher.
        /// </summary>
        private ObservableCollection<BuddyNodeModel> _groupBuddyList;
        private ObservableCollection<string> _imagePath;
        private BuddyNodeModel _selectBuddy;
        /// <summary>
        /// One-shot status timer built in InitTimer. Each tick clears ResDescription and stops the
        /// timer.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Online-count poll timer for private channels. Its 10 ms starting interval makes the
        /// first poll come almost at once after JoinChannelResultAction starts it, and
        /// GetChannelPeopleRespAction later sets it to 10000 ms.
        /// </summary>
        private Timer _getChannelPeopleTimer = new Timer(10);

        /// <summary>
        /// Called with the buddy mode and uid after a quit reply. When it is null, the poll timer
        /// is not stopped there either.
        /// </summary>
        public Action<int, long> OnCloseChannelView;

        /// <summary>
        /// Called with this view model after a successful join. Polling starts only when a handler
        /// is attached.
        /// </summary>
        public Action<ChatViewModel> OnCreateGroupView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatViewModel" /> class.
        /// </summary>
        public ChatViewModel(PlayerModel player, BuddyNodeModel buddy)
        {
            // Player and Buddy must be set before the Init calls below, because each of those
            // reads Buddy.BuddyMode and Buddy.Uid.
            Player = player;
            Buddy = buddy;
            SendMessageCmd = new RelayCommand(SendMessageInvoke);
            NewLineCmd = new RelayCommand(NewLineInvoke);
            ShowTvStationCmd = new RelayCommand(ShowTvStationInvoke);
            AddFriendCmd = new RelayCommand(AddFriend);

            // The handler is attached before InitChatInfo sends any join request, so the timer
            // that JoinChannelResultAction starts already has somewhere to deliver Elapsed.
            _getChannelPeopleTimer.Elapsed += _getChannelPeopleTimer_Elapsed;
            InitImagePath();
            InitChatInfo();
            // Creates the status timer that ShowResDescription starts.
            InitTimer();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        public IChatView View { get; set; }

        /// <summary>
        /// 发送消息命令.
        /// </summary>
        /// <value>The send message command.</value>
        public ICommand SendMessageCmd { get; set; }

        /// <summary>
        /// Gets or sets the add friend command.
        /// </summary>
        /// <value>The add friend command.</value>
        public ICommand AddFriendCmd { get; set; }

        /// <summary>
        /// Gets or sets the new line command.
        /// </summary>
        /// <value>The new line command.</value>
        public ICommand NewLineCmd { get; set; }

        /// <summary>
        /// Gets or sets the show tv station command.
        /// </summary>
        /// <value>The show tv station command.</value>
        public ICommand ShowTvStationCmd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is showed.
        /// </summary>
        /// <value><c>true</c> if this instance is showed; otherwise, <c>false</c>.</value>
        public bool IsShowed { get; set; }

        /// <summary>
        /// Gets or sets the player.
        /// </summary>
        /// <value>The player.</value>
        public PlayerModel Player { get; set; }

        /// <summary>
        /// Gets or sets the buddy.
        /// </summary>
        /// <value>The buddy.</value>
        public BuddyNodeModel Buddy { get; set; }

        /// <summary>
        /// 发送的消息.
        /// </summary>
        /// <value>The send message.</value>
        public string SendMessage
        {
            get { return _sendMessage; }
            set
            {
                // Every "$" is stripped before filtering, so "a$b" is stored as "ab". An empty
                // result skips FilterBadWord and is stored as is.
                value = value.Replace("$", "");
                if (!string.IsNullOrEmpty(value))
                {
                    value = FilterBadWord.Intiance.Filter(value);
                }

                // SetProperty stores the value and raises change notification, so the bound input
                // box shows the cleaned text.
                SetProperty(ref _sendMessage, value);
            }
        }

        /// <summary>
        /// Gets or sets the select buddy.
        /// </summary>
        /// <value>The select buddy.</value>
        public BuddyNodeModel SelectBuddy
        {
            get { return _selectBuddy; }
            set { SetProperty(ref _selectBuddy, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is display group list.
        /// </summary>
        /// <value><c>true</c> if this instance is display group list; otherwise, <c>false</c>.</value>
        public bool IsDisplayGroupList
        {
            get { return _isDisplayGroupList; }
            // True only for club and team chats, which show a member list.
            set { SetProperty(ref _isDisplayGroupList, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display people].
        /// </summary>
        /// <value><c>true</c> if [display people]; otherwise, <c>false</c>.</value>
        public bool IsdisplayPeople
        {
            get { return _isdisplayPeople; }
            // True only for private-group chats, which show the online count.
            set { SetProperty(ref _isdisplayPeople, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is display status.
        /// </summary>
        /// <value><c>true</c> if this instance is display status; otherwise, <c>false</c>.</value>
        public bool IsDisplayStatus
        {
            get { return _isDisplayStatus; }
            // True for friend chats. The private, club and team branches of InitChatInfo turn it
            // off.
            set { SetProperty(ref _isDisplayStatus, value); }
        }

        /// <summary>
        /// Gets or sets the res description.
        /// </summary>
        /// <value>The res description.</value>
        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value); }
        }

        /// <summary>
        /// Gets the group buddy list.
        /// </summary>
        /// <value>The group buddy list.</value>
        public ObservableCollection<BuddyNodeModel> GroupBuddyList
        {
            get
            {
                if (_groupBuddyList == null)
                    _groupBuddyList = new ObservableCollection<BuddyNodeModel>();

                // Every read calls Sort on the collection synchronously through the UI dispatcher.
                // A read from a background thread therefore waits until the sort finishes.
                Application.Current.Dispatcher.Invoke(() => { _groupBuddyList.Sort(); });

                return _groupBuddyList;
            }
        }

        /// <summary>
        /// Gets the image path.
        /// </summary>
        /// <value>The image path.</value>
        public ObservableCollection<string> ImagePath
        {
            // Created on first access. InitImagePath fills it.
            get { return _imagePath ?? (_imagePath = new ObservableCollection<string>()); }
        }

        #endregion

        #region methods

        /// <summary>
        /// Raised on a thread-pool thread by System.Timers.Timer. It only forwards to the count
        /// request.
        /// </summary>
        void _getChannelPeopleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            GetChannelPeopleRequest();
        }

        /// <summary>
        /// Initializes the chat information.
        /// </summary>
        private void InitChatInfo()
        {
            try
            {
                // Reset first so that only the club and team branches below can turn the member
                // list on.
                IsDisplayGroupList = false;
                // Private group: shows the people count, hides status and joins the channel, with
                // the reply going to JoinChannelResultAction. Every other mode starts with status
                // shown.
                if (Buddy.BuddyMode == (int)BuddyType.GroupPrivate)
                {
                    IsdisplayPeople = true;
                    IsDisplayStatus = false;
                    ImService.JoinChannel(Buddy.Uid, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, JoinChannelResultAction);
                }
                else IsDisplayStatus = true;
                // Club and team set the same flags and both request the member list. For example,
                // a friend chat ends with IsDisplayGroupList false and IsDisplayStatus true and
                // sends no request.
                if (Buddy.BuddyMode == (int)BuddyType.GroupClub)
                {
                    IsDisplayGroupList = true;
                    IsDisplayStatus = false;
                    RefreshMemerberList();
                }
                else if (Buddy.BuddyMode == (int)BuddyType.GroupTeam)
                {
                    IsDisplayGroupList = true;
                    IsDisplayStatus = false;
                    RefreshMemerberList();
                }
            }
            catch (Exception e)
            {
                // Assigned directly rather than through ShowResDescription, so this text does not
                // clear itself after 3 seconds.
                ResDescription = e.Message;
                LogerHepler.Loger.ErrorFormat("(IM)Get ChatViewInfo Exception. {0}", e.Message);
            }
        }

        /// <summary>
        /// Refreshes the memerber list.
        /// </summary>
        public void RefreshMemerberList()
        {
            // Public so the list can be refreshed later. Modes other than club and team send
            // nothing.
            try
            {
                if (Buddy.BuddyMode == (int)BuddyType.GroupClub)
                {
                    // The club request's reply is handled by GetClubMemberResultAction.
                    ImService.GeClubMemberArgs(Buddy.Uid, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, GetClubMemberResultAction);
                }
                else if (Buddy.BuddyMode == (int)BuddyType.GroupTeam)
                {
                    // The team request passes 1 and the team uid, and its reply is handled by
                    // GetCorpsMemberInfoResultAction.
                    ImService.GetTeamMember(1, Buddy.Uid, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, GetCorpsMemberInfoResultAction);
                }
            }
            catch (Exception e)
            {
                ResDescription = e.Message;
                LogerHepler.Loger.ErrorFormat("(IM)Refres ChatViewInfo Exception. {0}", e.Message);
            }
        }

        /// <summary>
        /// Joins the channel result action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void JoinChannelResultAction(byte[] bytes)
        {
            // Takes the header slice from the reply with BytesReader.ReadBuffer and deserializes
            // it into a RespHeader. Its Code decides the branch, and on error the full bytes are
            // read again as an RpcError.
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            // Codes 200 and 403 both go on to open the view. Any other code shows the server's
            // error text in a message box on the UI thread and returns before any view is created
            // or any polling starts.
            if (echoHeader.Code != 200 && echoHeader.Code != 403)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() => MetroMessageBox.Show(packet.Body.ErrorMsg));
                LogerHepler.Loger.InfoFormat("(IM)Join Channel is Failed.Errcode: {0}", echoHeader.Code);
                return;
            }
            // View creation and timer start run on the UI thread. With no OnCreateGroupView
            // handler, neither happens.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (OnCreateGroupView != null)
                {
                    OnCreateGroupView(this);
                    _getChannelPeopleTimer.Start();
                }
            });
        }

        /// <summary>
        /// Quits the channel req.
        /// </summary>
        public void QuitChannelReq()
        {
            try
            {
                // The reply goes to QuitChannelResultAction. Request errors surface through
                // InvokeExceptionAction.
                ImService.QuitChannel(Buddy.Uid, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, QuitChannelResultAction);
            }
            catch (Exception e)
            {
                ResDescription = e.Message;
                LogerHepler.Loger.ErrorFormat("(IM)QuitChannel Exception. {0}", e.Message);
            }
        }

        /// <summary>
        /// Quits the channel result action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void QuitChannelResultAction(byte[] bytes)
        {
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            // Unlike the join handler, this branch does not return, so the close step below runs
            // for every reply code, after any error box.
            if (echoHeader.Code != 200)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() => MetroMessageBox.Show(packet.Body.ErrorMsg));
                LogerHepler.Loger.InfoFormat("(IM)Join Channel is Failed.Errcode: {0}", echoHeader.Code);
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (OnCloseChannelView != null)
                {
                    // Polling stops before the view is closed, so no further count requests go out
                    // for this channel.
                    _getChannelPeopleTimer.Stop();
                    OnCloseChannelView(Buddy.BuddyMode, Buddy.Uid);
                }
            });
        }

        /// <summary>
        /// Initializes the image path.
        /// </summary>
        private void InitImagePath()
        {
            // Filled on a background task. Every chat gets tv1, and friend and private-group chats
            // also get tv2 to tv4, which gives four entries against one for club and team.
            Task.Run(() =>
            {
                ImagePath.Add("/FenneNia.IM;component/Images/tv1.jpg");
                if (Buddy.BuddyMode == (int)BuddyType.Buddy || Buddy.BuddyMode == (int)BuddyType.GroupPrivate)
                {
                    ImagePath.Add("/FenneNia.IM;component/Images/tv2.jpg");
                    ImagePath.Add("/FenneNia.IM;component/Images/tv3.jpg");
                    ImagePath.Add("/FenneNia.IM;component/Images/tv4.jpg");
                }
            });
        }

        /// <summary>
        /// Showds the tv station invoke.
        /// </summary>
        private void ShowTvStationInvoke()
        {
            // Asks the TV station to open in instant-barrage mode without starting a fight. Only
            // receivers registered under the "TvSetStatusMsg" token get it.
            var setTvStationMsg = new SetTvStationMsg
            {
                TvOpenType = EnumTvOpenType.InstantBarrage,
                IsStartFighting = false
            };
            Messenger.Default.Send(setTvStationMsg, "TvSetStatusMsg");
        }

        /// <summary>
        /// Gets the channel people request.
        /// </summary>
        private void GetChannelPeopleRequest()
        {
            try
            {
                // Called from the poll timer. A thrown exception is only logged, and reply errors
                // go through InvokeExceptionAction.
                ImService.GetChannelNumber(Buddy.Uid, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, GetChannelPeopleRespAction);
            }
            catch (Exception e)
            {
                LogerHepler.Loger.ErrorFormat("(IM)Get ChannelList Exception. {0}", e.Message);
            }
        }

        /// <summary>
        /// Adds the friend.
        /// </summary>
        private void AddFriend()
        {
            // Does nothing when no member is selected. Choosing yourself, found by comparing Uid
            // with Player.Uid, shows a status message and sends no request.
            if (SelectBuddy != null)
            {
                if (SelectBuddy.Uid == Player.Uid)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowResDescription("不能添加自己为好友！")));
                    return;
                }
                try
                {
                    // The reply is handled by ResponeOkAction.
                    ImService.AddBuddyRequest(SelectBuddy.Uid, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, ResponeOkAction);
                }
                catch (Exception e)
                {
                    // Called on the current thread, unlike the dispatcher-posted self-add message
                    // above.
                    ShowResDescription(e.Message);
                    LogerHepler.Loger.ErrorFormat("(IM)Get ChannelList Exception. {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Responds the ok action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void ResponeOkAction(byte[] bytes)
        {
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            // Code 200 shows a sent confirmation. Any other code shows the server's error text and
            // logs it. Both are posted to the dispatcher with BeginInvoke, so this handler does
            // not wait for the UI.
            if (echoHeader.Code == 200)
                Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowResDescription("请求已发送成功！")));
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowResDescription(packet.Body.ErrorMsg)));
                LogerHepler.Loger.ErrorFormat("(IM)Add NewFrined Error {0}", packet.Body.ErrorMsg);
            }
        }

        #region timer

        /// <summary>
        /// Initializes the timer.
        /// </summary>
        private void InitTimer()
        {
            // Interval is 3 seconds. HideResDescription is attached as the tick handler and clears
            // the status.
            _timer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = TimeSpan.FromSeconds(3) };
            _timer.Stop();
            _timer.Tick += HideResDescription;
        }

        /// <summary>
        /// Hides the res description.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void HideResDescription(object sender, EventArgs e)
        {
            // Stopping here makes the timer one-shot, so each message is cleared once, about 3
            // seconds after ShowResDescription.
            ResDescription = string.Empty;
            _timer.Stop();
        }

        /// <summary>
        /// Shows the res description.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        private void ShowResDescription(string msg)
        {
            // Shows the text and starts the clear timer. For example, a message set at 0 s is
            // blanked by the tick at about 3 s.
            ResDescription = msg;
            _timer.Start();
        }

        #endregion

        /// <summary>
        /// Gets the channel people resp action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void GetChannelPeopleRespAction(byte[] bytes)
        {
            // Polling pauses while the reply is handled and always resumes at the end with a 10 s
            // interval, whatever the code. The cycle is a first poll about 10 ms after join, then
            // one about every 10 s.
            _getChannelPeopleTimer.Stop();
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            if (echoHeader.Code == 200)
            {
                var body = new RpcRespone<GetChannelNumberResp>();
                body.Deserialize(ref bytes);
                var chResult = body.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Buddy.OnLinePeople is set on the UI dispatcher because the view binds to it.
                    Buddy.OnLinePeople = chResult.MebNumber;
                });

            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                // On error the count is left unchanged and only logged.
                LogerHepler.Loger.ErrorFormat("(IM)Get ChannelPeopleRespAction Error {0}", packet.Body.ErrorMsg);
            }
            _getChannelPeopleTimer.Interval = 10000;
            _getChannelPeopleTimer.Start();
        }

        /// <summary>
        /// Sends the message invoke.
        /// </summary>
        private void SendMessageInvoke()
        {
            try
            {
                // Leading spaces and "\r\n" pairs are removed only to test for emptiness. For
                // example, "  \r\n" becomes empty and nothing is sent, while a real message is
                // sent as SendMessage unchanged.
                string sendMessage = (_sendMessage ?? "").TrimStart(' ');
                sendMessage = sendMessage.Replace("\r\n", "");
                if (string.IsNullOrEmpty(sendMessage))
                    return;
                // Friend chats send to Buddy.Uid, club chats send without an id, team chats send
                // with Buddy.Uid, and private groups pass 0. Every reply goes to
                // SendMessageRespAction.
                if (Buddy.BuddyMode == (int)BuddyType.Buddy)
                {
                    ImService.SendChatMessageRequest(Buddy.Uid, SendMessage, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, SendMessageRespAction);
                }
                else if (Buddy.BuddyMode == (int)BuddyType.GroupClub)
                {
                    ImService.SendClubChannelMessageRequest(SendMessage, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, SendMessageRespAction);
                }
                else if (Buddy.BuddyMode == (int)BuddyType.GroupTeam)
                {
                    ImService.SendClubTeamChannelMessageRequest(Buddy.Uid, SendMessage, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, SendMessageRespAction);
                }
                else if (Buddy.BuddyMode == (int)BuddyType.GroupPrivate)
                {
                    ImService.SendChannelMessageRequest(0, SendMessage, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, SendMessageRespAction);
                }
            }
            catch (Exception ex)
            {
                // A thrown exception shows its message as timed status and logs its stack trace.
                ShowResDescription(ex.Message);
                LogerHepler.Loger.ErrorFormat("(IM)SendMessage Error {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Gets the corps member information result action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void GetCorpsMemberInfoResultAction(byte[] bytes)
        {
            // Team member reply. The whole list is replaced on success and emptied on failure.
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            if (echoHeader.Code == 200)
            {
                var packet = new RpcRespone<GetTeamMemberListResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Rebuilt from scratch on the UI thread. Each member is stored as
                    // BuddyType.Buddy with an avatar looked up from AvatarId, so selecting one can
                    // feed AddFriend.
                    GroupBuddyList.Clear();
                    BuddyNodeModel navyBuddyNodeModel;
                    foreach (GetTeamMemberResult item in body.MemberResults)
                    {
                        navyBuddyNodeModel = new BuddyNodeModel
                        {
                            Name = item.UserName,
                            BuddyMode = (int)BuddyType.Buddy,
                            Uid = item.UserId,
                            AvatarId = item.AvatarId,
                            Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(item.AvatarId)
                        };
                        GroupBuddyList.Add(navyBuddyNodeModel);
                    }
                    // If the current player is not in the returned members, View.Release is
                    // called. View must already be set when this reply arrives.
                    var myself = GroupBuddyList.FirstOrDefault(r => r.Uid == Player.Uid);
                    if (myself == null)
                    {
                        View.Release();
                    }
                });
            }
            else
            {
                // Any non-200 code empties the list and releases the view, with no status message.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    GroupBuddyList.Clear();
                    View.Release();
                });
            }
        }

        /// <summary>
        /// Gets the club member result action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void GetClubMemberResultAction(byte[] bytes)
        {
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            // The club list is emptied before the code is checked, so a failed reply leaves it
            // empty.
            Application.Current.Dispatcher.Invoke(() =>
            {
                GroupBuddyList.Clear();
            });
            if (echoHeader.Code == 200)
            {
                var packet = new RpcRespone<GetClubMemberResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BuddyNodeModel navyBuddyNodeModel;
                    foreach (GetClubMemberResult item in body.MemberResults)
                    {
                        // Club user ids arrive as strings and are parsed with long.Parse, while
                        // team ids are used directly. The club entries also carry GameId from
                        // LolId.
                        navyBuddyNodeModel = new BuddyNodeModel
                        {
                            Name = item.UserName,
                            BuddyMode = (int)BuddyType.Buddy,
                            Uid = long.Parse(item.UserId),
                            AvatarId = item.AvatarId,
                            Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(item.AvatarId),
                            GameId = item.LolId
                        };
                        GroupBuddyList.Add(navyBuddyNodeModel);
                    }
                    // Same membership check as for teams: the view is released when the current
                    // player is not listed.
                    var myself = GroupBuddyList.FirstOrDefault(r => r.Uid == Player.Uid);
                    if (myself == null)
                    {
                        View.Release();
                    }
                });
            }
            else
            {
                // On failure the error body is read, and the view stays open with an empty list,
                // unlike the team handler.
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
            }
        }
        /// <summary>
        /// Invokes the exception action.
        /// </summary>
        /// <param name="message">The message.</param>
        private void InvokeExceptionAction(string message)
        {
            // Shared error callback for every request in this class. It shows the message as timed
            // status and logs it under the same "(IM)SendMessage Error" label whatever the request
            // was.
            ShowResDescription(message);
            LogerHepler.Loger.ErrorFormat("(IM)SendMessage Error {0}", message);
        }
        /// <summary>
        /// Sends the message resp action.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void SendMessageRespAction(byte[] bytes)
        {
            var echoHeaderBytes = BytesReader.ReadBuffer(ref bytes, sizeof(Int32), 18);
            var echoHeader = new RespHeader();
            echoHeader.Deserialize(ref echoHeaderBytes);
            // On 200 the message is echoed locally, with the player's uid, nickname and current
            // local time formatted as year-month-day, a 12-hour clock time and the day name.
            if (echoHeader.Code == 200)
            {
                var msg = new MessageModel
                {
                    Uid = Player.Uid,
                    Name = Player.NickName,
                    MsgTime = DateTime.Now.ToLocalTime().ToString("yyyy-M-d hh:mm:ss dddd"),
                    Content = SendMessage
                };
                // Without a View the echo is dropped, but the input and status are still cleared
                // below.
                if (View != null)
                {
                    View.AddMsgToView(msg);
                }
                // Goes through the setter, where the empty string skips the word filter.
                SendMessage = string.Empty;
                ResDescription = string.Empty;
                SendAskMessage();
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                // Assigned directly, so the error text does not clear itself after 3 seconds.
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// New the line invoke.
        /// </summary>
        private void NewLineInvoke()
        {
            // Goes through the setter, so the whole text is "$"-stripped and filtered again with
            // the newline added.
            SendMessage += Environment.NewLine;
        }

        /// <summary>
        /// Sends the ask message.
        /// </summary>
        private void SendAskMessage()
        {
        }

        #endregion
    }
}
