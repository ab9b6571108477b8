/*
 * Backs the friends panel: at construction it subscribes to server pushes through the messenger
 * and the socket close event, then requests the buddy list and the club, filling bound collections
 * on the UI dispatcher as replies arrive. Every request goes through ImService or ClientService
 * with an error callback that writes ResDescription and a reply callback that reads a header and
 * branches on its Code between a typed body and an RpcError whose message is shown. Status changes
 * flow from the status command or the status message through SwitchChangeStatus into a status
 * request, a reconnect and login chain, or a disconnect. _tempStatus carries the chosen status
 * across that chain, while SelectedBuddy and _clubModel are shared state that later replies read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore;
using FenneNia.NetCore.Events;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.Tray;
using FenneNia.UI;
using FenneNia.UI.Controls;
using Loger = FenneNia.Infrastructure.LogerHepler.Loger;
using FenneNia.IM.Interfaces;

namespace FenneNia.IM.ViewModels
{
    internal class MainViewModel : BindableBase
    {
        #region Fields
        /// <summary>
        /// Backing field for SelectedBuddy; incoming chat messages overwrite it.
        /// </summary>
        private BuddyNodeModel _selectedBuddy;
        private string _filterText = string.Empty;
        private string _resDescription;
        private List<StatusModel> _statusList;
        private StatusModel _selectedStatus;
        private Models.RootNodeModel _rootNode;
        private string _deteteBuddyContent;
        private bool _isOpen;
        /// <summary>
        /// Status the player picked, held until the server confirms it in
        /// ChangedStatusResponeAction; LoginRespAction also re-sends it after a reconnect.
        /// </summary>
        private StatusModel _tempStatus;
        private Models.ModuleInfoModel _selectModule;
        private bool _displayGoodFriend;
        private bool _displayGroup;
        private bool _displayRecent;
        /// <summary>
        /// The single club node built in GetClubInfoData; GetCorpsMember reads its Uid and every
        /// team node copies its Avatar, so it must be set before teams are requested.
        /// </summary>
        private BuddyNodeModel _clubModel;
        private ObservableCollection<BuddyNodeModel> _buddiesList;
        private ObservableCollection<BuddyNodeModel> _clubInfoList;
        private ObservableCollection<BuddyNodeModel> _corpsInfoList;
        private ObservableCollection<BuddyNodeModel> _channelList;
        private ObservableCollection<Models.ModuleInfoModel> _moduleInoList;
        /// <summary>
        /// Created on the first read of InviteUserCommand and reused afterwards.
        /// </summary>
        ICommand _inviteUserCommand;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Chat, delete, filter and add-buddy commands are enabled only while Player.IsOnline,
        /// while the confirm, hide and status commands stay enabled offline, which lets an offline
        /// player pick a status and reconnect through SetOnline.
        /// </summary>
        public MainViewModel(PlayerModel player)
        {
            Player = player;
            ShowChatCmd = new RelayCommand(ShowChatInvoke, () => Player.IsOnline);
            DeleteBuddyCmd = new RelayCommand(DeleteBuddyInvoke, () => Player.IsOnline);
            DeletedBuddyOkCmd = new RelayCommand(DeletedBuddyOkInvoke);
            DeleteBuddyHideCmd = new RelayCommand(DeleteBuddyHideInvoke);
            FilterBuddyCmd = new RelayCommand(FilterBuddyInvoke, () => Player.IsOnline);
            ShowAddBuddyCmd = new RelayCommand(ShowAddBuddyInvoke, () => Player.IsOnline);
            SelectedBuddyChangedCmd = new RelayCommand<BuddyNodeModel>(SelectedBuddyChangedIvoke);
            SelectedStatusChangedCmd = new RelayCommand<ExCommandParameter>(SelectedStatusChangedInvoke);
            ShowStatusListCmd = new RelayCommand(ShowStatusListInvoke);
            SocketClient.Tcp.OnSocketCloseEvent += OnSocketCloseEventHandler;
            // Each registration pairs a string token with a handler; byte[] tokens carry raw
            // server replies, while int tokens are reload or status triggers whose value the
            // reload handlers ignore.
            Messenger.Default.Register<byte[]>(this, "StatusChangedMsg", BuddyStatusChangedAction);
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgRespAction);
            Messenger.Default.Register<byte[]>(this, "NotifyAddBuddyMsg", AddBuddyNotifyMsgAction);
            Messenger.Default.Register<byte[]>(this, "NotifyHandleAddBuddyMsg", HandleAddBuddyNotifyMsgAction);
            Messenger.Default.Register<int>(this, "IMSelectedStatusMsg", SelectedStatusAction);
            Messenger.Default.Register<int>(this, "ReloadBuddyListMsg", GetBuddiesListRequest);
            Messenger.Default.Register<byte[]>(this, "NotifyDeleteBuddyMsg", NotifyDeleteBuddyResponse);
            Messenger.Default.Register<int>(this, "ReloadClubListMsg", GetClubRequest);
            Messenger.Default.Register<int>(this, "ReloadCorpsListMsg", GetCorpsMember);

            // Initial loads run as soon as the model exists; both replies come back through
            // callbacks and fill the collections on the UI dispatcher.
            GetBuddiesListRequest(0);
            GetClubRequest(0);
        }

        #endregion Constructor

        #region Properties

        public IMainView View { get; set; }

        public PlayerModel Player { get; set; }

        public ICommand DeleteBuddyCmd { get; set; }

        public ICommand SelectedBuddyChangedCmd { get; set; }

        public ICommand ShowChatCmd { get; set; }

        public ICommand ShowAddBuddyCmd { get; set; }

        public ICommand FilterBuddyCmd { get; set; }

        public ICommand DeletedBuddyOkCmd { get; set; }

        public ICommand DeleteBuddyHideCmd { get; set; }

        public ICommand SelectedStatusChangedCmd { get; set; }

        public ICommand ShowStatusListCmd { get; set; }

        /// <summary>
        /// The command parameter is passed as the first argument to ImService.InviteJoinTeam; the
        /// reply goes to InviteUserCommandCallback, request errors go to ResDescription, and a
        /// synchronous exception is caught, shown and logged.
        /// </summary>
        public ICommand InviteUserCommand => _inviteUserCommand ?? (_inviteUserCommand = new RelayCommand<long>(e =>
        {
            try
            {
                ImService.InviteJoinTeam(e, ex => { InvokeExceptionAction(ex.Message); }, InviteUserCommandCallback);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Change Player Status Exception. {0}", ex.Message);
            }
        }));

        /// <summary>
        /// Open state of the status list popup; the status handlers set it false so the popup
        /// closes after any choice.
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, value); }
        }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                SetProperty(ref _filterText, value);
                // Runs the filter on every change of the text, so the view needs no separate
                // trigger for filtering.
                FilterBuddyCmd.Execute(null);
            }
        }

        public string DeteteBuddyContent
        {
            get { return _deteteBuddyContent; }
            set { SetProperty(ref _deteteBuddyContent, value); }
        }

        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value); }
        }

        public StatusModel SelectedStatus
        {
            // Before anything is chosen this returns the first StatusList entry, the one with Id
            // 0.
            get { return _selectedStatus ?? (_selectedStatus = StatusList[0]); }
            set { SetProperty(ref _selectedStatus, value); }
        }

        public BuddyNodeModel SelectedBuddy
        {
            // Never returns null; before any selection it returns an empty placeholder node, so
            // DeleteBuddyInvoke and the delete request can read Name and Uid without a null check.
            get { return _selectedBuddy ?? (_selectedBuddy = new BuddyNodeModel()); }
            set { SetProperty(ref _selectedBuddy, value); }
        }

        public Models.RootNodeModel RootNode
        {
            get
            {
                // Root of the friends tree; its Uid of 0 matches the ParentId of 0 given to every
                // buddy node, and SetOnlineStatistics writes its Statistics text. The name reads
                // "My friends".
                return _rootNode ?? (_rootNode = new Models.RootNodeModel
                {
                    Uid = 0,
                    Name = "我的好友"
                });
            }
        }

        public ObservableCollection<BuddyNodeModel> ChannelList
        {
            get
            {
                if (_channelList == null)
                {
                    _channelList = new ObservableCollection<BuddyNodeModel>();
                }
                // The sort runs synchronously on the UI thread on every read, so a caller on
                // another thread blocks until it finishes and each access also reorders the list.
                Application.Current.Dispatcher.Invoke(() => { _channelList.Sort(); });
                return _channelList;
            }
        }

        public ObservableCollection<BuddyNodeModel> BuddiesList
        {
            get
            {
                if (_buddiesList == null)
                {
                    _buddiesList = new ObservableCollection<BuddyNodeModel>();
                }
                // Same lazy creation and per-read sort as ChannelList; handlers that only look up
                // or count buddies through this property still trigger the sort.
                Application.Current.Dispatcher.Invoke(() => { _buddiesList.Sort(); });
                return _buddiesList;
            }
        }

        public ObservableCollection<BuddyNodeModel> ClubInfoList
        {
            get
            {
                if (_clubInfoList == null)
                {
                    _clubInfoList = new ObservableCollection<BuddyNodeModel>();
                }
                Application.Current.Dispatcher.Invoke(() => { _clubInfoList.Sort(); });
                return _clubInfoList;
            }
        }

        public ObservableCollection<BuddyNodeModel> CorpsInfoList
        {
            get
            {
                if (_corpsInfoList == null)
                {
                    _corpsInfoList = new ObservableCollection<BuddyNodeModel>();
                }
                Application.Current.Dispatcher.Invoke(() => { _corpsInfoList.Sort(); });
                return _corpsInfoList;
            }
        }

        public ObservableCollection<Models.ModuleInfoModel> ModuleInoList
        {
            get
            {
                if (_moduleInoList == null)
                {
                    // Built only once; assigning the first module through SelectModule runs that
                    // setter, which turns on the friends view as the initial display.
                    InitGroupInfo();
                    if (_moduleInoList != null && _moduleInoList.Count > 0)
                    {
                        SelectModule = _moduleInoList[0];
                    }
                }
                return _moduleInoList;
            }
        }

        public Models.ModuleInfoModel SelectModule
        {
            get { return _selectModule; }
            set
            {
                // The module id decides which of the three display flags is on; any other id
                // leaves the flags as they were but is still stored.
                if (value.ModuleId == "1")
                {
                    DisplayGoodFriend = true;
                    DisplayGroup = false;
                    DisplayRecent = false;
                }
                if (value.ModuleId == "2")
                {
                    DisplayGoodFriend = false;
                    DisplayGroup = true;
                    DisplayRecent = false;
                    // Choosing module "2" re-requests the club and the channel list every time it
                    // is selected, so group data refreshes on each switch.
                    GetClubRequest(0);
                    GetChannelListRequest();
                }
                if (value.ModuleId == "3")
                {
                    DisplayGoodFriend = false;
                    DisplayGroup = false;
                    DisplayRecent = true;
                }
                SetProperty(ref _selectModule, value);
            }
        }

        /// <summary>
        /// Builds the module tabs; only ids "1" and "2" are added, each with a selected and a
        /// normal image path inside the assembly resources.
        /// </summary>
        private void InitGroupInfo()
        {
            _moduleInoList = new ObservableCollection<Models.ModuleInfoModel>();
            Models.ModuleInfoModel model = new Models.ModuleInfoModel()
            {
                ModuleId = "1",
                ModuleSelectImage = "/FenneNia.IM;component/Images/GoodFrend_Select.png",
                ModuleNormalImage = "/FenneNia.IM;component/Images/GoodFriend_Normal.png"
            };
            _moduleInoList.Add(model);

            model = new Models.ModuleInfoModel()
            {
                ModuleId = "2",
                ModuleSelectImage = "/FenneNia.IM;component/Images/Group_Select.png",
                ModuleNormalImage = "/FenneNia.IM;component/Images/Group_Normal.png"
            };
            _moduleInoList.Add(model);
        }

        /// <summary>
        /// The four choices offered to the player, with Ids 0, 1, 4 and 5 and names meaning online,
        /// in game, matching and offline; SelectedStatusAction and the socket close handler look up
        /// entries here by Id.
        /// </summary>
        public List<StatusModel> StatusList => _statusList ?? (_statusList = new List<StatusModel>
        {
            new StatusModel
            {
                Id = 0,
                Name = "在线"
            },
            new StatusModel
            {
                Id = 1,
                Name = "游戏中"
            },
            new StatusModel
            {
                Id = 4,
                Name = "匹配中"
            },
            new StatusModel
            {
                Id = 5,
                Name = "离线"
            }
        });

        public bool DisplayGoodFriend
        {
            get { return _displayGoodFriend; }
            set { SetProperty(ref _displayGoodFriend, value); }
        }

        public bool DisplayGroup
        {
            get { return _displayGroup; }
            set { SetProperty(ref _displayGroup, value); }
        }

        public bool DisplayRecent
        {
            get { return _displayRecent; }
            set { SetProperty(ref _displayRecent, value); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Removes every messenger registration for this instance and the socket close handler, so
        /// pushed messages and reload triggers stop reaching it.
        /// </summary>
        public void Release()
        {
            Messenger.Default.Unregister(this);
            SocketClient.Tcp.OnSocketCloseEvent -= OnSocketCloseEventHandler;
        }

        /// <summary>
        /// Mirrors SetOffline without calling Disconnect, since the connection has already closed;
        /// the shown status becomes the StatusList entry whose Id equals the offline code.
        /// </summary>
        private void OnSocketCloseEventHandler(object sender, SocketCloseEventArgs e)
        {
            Player.Status.Id = (int)StatusCodeType.Offline;
            Player.OnlineCount = 0;
            SelectedStatus = StatusList.FirstOrDefault(o => o.Id == (int)StatusCodeType.Offline);
            // The total is read before the list is cleared, so with 7 buddies the root reads
            // "0/7".
            RootNode.Statistics = $"0/{BuddiesList.Count}";
            Application.Current.Dispatcher.Invoke(() => { BuddiesList.Clear(); });
            // Shows an offline notice that includes the socket's error code.
            ResDescription = $"下线通知（{e.ErrorCode}）";
        }

        #region Delete Buddy

        /// <summary>
        /// Only prepares the confirmation text and asks the view to show it; the request itself is
        /// sent later by DeletedBuddyOkCmd.
        /// </summary>
        private void DeleteBuddyInvoke()
        {
            if (View == null)
                return;
            DeteteBuddyContent = $"您确定删除好友'{SelectedBuddy.Name}'吗？";
            View.DeleteBuddyConfirm();
        }

        private void DeletedBuddyOkInvoke()
        {
            try
            {
                // The request is issued on the UI thread with the buddy held by SelectedBuddy at
                // that moment; the reply handler removes that same buddy.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var buddy = SelectedBuddy;
                    ImService.DeleteBuddyRequest(buddy.Uid,
                        ex => { InvokeExceptionAction(ex.Message); }, bytes => DeleteBuddyRespAction(bytes, buddy));
                });
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Deleted Buddy Exception. {0}", ex.Message);
            }
        }

        private void DeleteBuddyHideInvoke()
        {
            if (View == null)
                return;
            View.DeleteBuddyHide();
        }

        /// <summary>
        /// On success removes the buddy the request was sent for, refreshes the counts, hides the
        /// confirmation and closes that buddy's chat view using its BuddyMode; failures only show
        /// the server's message.
        /// </summary>
        private void DeleteBuddyRespAction(byte[] bytes, BuddyNodeModel buddy)
        {
            // The slice taken here only feeds the header; the typed body or the error is
            // deserialized from the full bytes afterwards, and the same pattern opens every reply
            // handler below.
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BuddiesList.Remove(buddy);
                });

                SetOnlineStatistics();
                DeleteBuddyHideInvoke();
                if (buddy!=null)
                {
                    DeletedBuddyView(buddy.BuddyMode, buddy.Uid);
                }
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Handles a pushed delete notice: the node is looked up by the pushed Uid, removed if
        /// present, the counts refreshed, and the chat view closed with chat mode 0.
        /// </summary>
        private void NotifyDeleteBuddyResponse(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<NotifyDeleteBuddyResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                // A Uid that is not in the list is not an error; the recount and the view close
                // still run.
                var deleteModel = BuddiesList.FirstOrDefault(r => r.Uid == body.Uid);
                if (deleteModel != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BuddiesList.Remove(deleteModel);
                    });
                }
                SetOnlineStatistics();
                DeletedBuddyView(0, body.Uid);
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }
        #endregion Delete Buddy

        #region Select Buddy

        /// <summary>
        /// Null parameters are ignored, so a cleared tree selection keeps the previous
        /// SelectedBuddy.
        /// </summary>
        private void SelectedBuddyChangedIvoke(BuddyNodeModel param)
        {
            if (param == null)
                return;
            SelectedBuddy = param;
        }
        #endregion Select Buddy

        #region Show Chat

        private void ShowChatInvoke()
        {
            if (View == null)
                return;
            View.ShowChatView();
        }

        /// <summary>
        /// Drops the message when offline, when the body is missing, when its type is not one of
        /// the four chat kinds, or when its sender is the player.
        /// </summary>
        private void RecvChatMsgRespAction(byte[] bytes)
        {
            if (!Player.IsOnline)
                return;

            var packet = new RpcRespone<RecvMessage>();
            packet.Deserialize(ref bytes);
            if (packet.Body == null)
                return;
            var recvMsg = packet.Body;
            if (recvMsg.MsgType != (int)MessageType.BuddyMessage
                && recvMsg.MsgType != (int)MessageType.ChannelMessage
                && recvMsg.MsgType != (int)MessageType.ClubMessage
                && recvMsg.MsgType != (int)MessageType.CorpsMessage
                )
                return;
            if (recvMsg.From == Player.Uid)
                return;

            BuddyNodeModel buddy = null;
            // Buddy messages are matched by sender, while channel, club and team messages are
            // matched by target id, because those nodes hold the group's id; a message with no
            // matching node is dropped.
            switch (recvMsg.MsgType)
            {
                case (int)MessageType.BuddyMessage:
                    buddy = BuddiesList.FirstOrDefault(o => o.Uid == recvMsg.From);
                    break;
                case (int)MessageType.ChannelMessage:
                    buddy = ChannelList.FirstOrDefault(o => o.Uid == recvMsg.To);
                    break;
                case (int)MessageType.ClubMessage:
                    buddy = ClubInfoList.FirstOrDefault(o => o.Uid == recvMsg.To);
                    break;
                case (int)MessageType.CorpsMessage:
                    buddy = CorpsInfoList.FirstOrDefault(o => o.Uid == recvMsg.To);
                    break;
            }
            if (buddy != null)
            {
                var model = new Models.MessageModel()
                {
                    FromId = recvMsg.From,
                    Name = string.IsNullOrEmpty(recvMsg.FromName) ? buddy.Name : recvMsg.FromName,
                    MsgTime = recvMsg.CreateTime.ToDateTimeFromMillisecondsSinceEpoch().ToLocalTime().ToString("yyyy-M-d hh:mm:ss dddd"),
                    Content = recvMsg.Text
                };
                // Selecting the matched node before forwarding also changes the target of any
                // later delete command (one already sent keeps its own buddy).
                SelectedBuddy = buddy;
                RecvChatMessage(model);
            }
        }

        private void RecvChatMessage(Models.MessageModel model)
        {
            if (View == null) return;
            View.RecvChatMessage(model);
        }

        /// <summary>
        /// Chat modes passed here in this class: 0 from delete notices, 1 for the club, 2 for
        /// teams, and a deleted buddy node's own BuddyMode; channel nodes carry mode 3.
        /// </summary>
        private void DeletedBuddyView(int chatMode, long uid)
        {
            if (View == null) return;
            View.DeleteChatView(chatMode, uid);
        }

        #endregion Show Chat

        #region Show Add Buddy

        private void ShowAddBuddyInvoke()
        {
            if (View == null)
                return;
            View.ShowAddBuddyView();
        }

        /// <summary>
        /// Pushed friend request: skipped when offline or with no view, and skipped when the player
        /// sent it; otherwise the body is handed to the view as a balloon.
        /// </summary>
        private void AddBuddyNotifyMsgAction(byte[] bytes)
        {
            if (!Player.IsOnline) return;
            if (View == null) return;
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<NotifyHandleBuddyResp>();
                packet.Deserialize(ref bytes);
                if (packet.Body == null) return;
                if (packet.Body.From == Player.Uid) return;
                View.ShowAddBuddyBalloon(packet.Body);
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Pushed result of a handled friend request: a node for the new buddy is added unless one
        /// with the same Uid exists, so repeated notices do not duplicate entries.
        /// </summary>
        private void HandleAddBuddyNotifyMsgAction(byte[] bytes)
        {
            if (!Player.IsOnline) return;
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<AddBuddyResp>();
                packet.Deserialize(ref bytes);
                if (packet.Body == null)
                    return;
                if (BuddiesList.FirstOrDefault(o => o.Uid == packet.Body.Uid) != null)
                    return;
                var buddies = new BuddyNodeModel()
                {
                    Uid = packet.Body.Uid,
                    Name = packet.Body.Name,
                    AvatarId = packet.Body.AvatarId,
                    Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(packet.Body.AvatarId),
                    Status = { Id = packet.Body.Status },
                    ParentId = 0
                };
                // Adding and recounting happen together on the UI thread, so the root statistics
                // match the list just updated.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BuddiesList.Add(buddies);
                    SetOnlineStatistics();
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        #endregion Show Add Buddy

        #region Filter Buddy

        /// <summary>
        /// Hides rather than removes nodes; matching is a case-sensitive substring test, so with
        /// FilterText "an", "Dan" stays visible, "Bob" is hidden, and an empty text shows everyone.
        /// </summary>
        private void FilterBuddyInvoke()
        {
            foreach (var buddy in BuddiesList)
            {
                buddy.IsVisible = buddy.Name.Contains(FilterText);
            }
        }

        #endregion Filter Buddy

        #region Change Player Status

        private void SelectedStatusChangedInvoke(ExCommandParameter param)
        {
            // The popup closes before the parameter is checked, so an invalid pick still closes
            // it.
            IsOpen = false;
            if (param == null || param.Parameter == null)
                return;
            // Stored so that the reply handler, or LoginRespAction after a reconnect, knows which
            // status to apply.
            _tempStatus = param.Parameter as StatusModel;
            if (_tempStatus == null)
                return;
            SwitchChangeStatus(_tempStatus.Id);
        }

        /// <summary>
        /// Status set from elsewhere through the messenger; it updates SelectedStatus at once
        /// instead of waiting for the server, and a request for the current status does nothing.
        /// </summary>
        private void SelectedStatusAction(int statusid)
        {
            if (SelectedStatus.Id != statusid)
            {
                SelectedStatus = StatusList.Find(r => r.Id == statusid);
                _tempStatus = SelectedStatus;
                SwitchChangeStatus(statusid);
            }
        }

        private void SwitchChangeStatus(int status)
        {
            // Every non-offline code goes through SetOnline, which either changes status or
            // reconnects; offline disconnects, and codes outside these cases are ignored.
            switch (status)
            {
                case (int)StatusCodeType.Online:
                case (int)StatusCodeType.Playing:
                case (int)StatusCodeType.Away:
                case (int)StatusCodeType.Busying:
                case (int)StatusCodeType.Matching:
                    SetOnline(status);
                    break;
                case (int)StatusCodeType.Offline:
                    SetOffline(true);
                    break;
            }
        }

        /// <summary>
        /// Clears local state first, with the total read before the list is cleared, then
        /// disconnects; the only caller here passes true for isInitiative.
        /// </summary>
        private void SetOffline(bool isInitiative)
        {
            Player.Status.Id = (int)StatusCodeType.Offline;
            Player.OnlineCount = 0;
            RootNode.Statistics = $"0/{BuddiesList.Count}";
            Application.Current.Dispatcher.Invoke(() => { BuddiesList.Clear(); });
            ClientService.Disconnect(isInitiative);
        }

        /// <summary>
        /// When already online only a status request is sent; otherwise it reconnects with the
        /// "address" and "port" app settings, and the status change follows later from
        /// LoginRespAction through _tempStatus.
        /// </summary>
        private async void SetOnline(int status)
        {
            if (Player.IsOnline)
            {
                ChangeMySelfStatusRequest(status);
                return;
            }
            var address = ConfigurationManager.AppSettings["address"];
            // The port setting must parse as an unsigned 16-bit value, 0 to 65535, or ushort.Parse
            // throws.
            var port = ushort.Parse(ConfigurationManager.AppSettings["port"]);
            // Both failure callbacks of Connect write to ResDescription; login is attempted only
            // when Connect reports success.
            var isConnect = await ClientService.Connect(address, port, InvokeExceptionAction, InvokeExceptionAction);
            if (isConnect)
            {
                // Logs in with the player's stored user name and password; the reply continues in
                // LoginRespAction.
                ClientService.Login(Player.UserName, Player.Password.ToPlainString(),
                    ex => { InvokeExceptionAction(ex.Message); }, LoginRespAction);
            }
        }

        /// <summary>
        /// Only closes the status popup.
        /// </summary>
        private void ShowStatusListInvoke()
        {
            IsOpen = false;
        }

        /// <summary>
        /// The reply is handled by ChangedStatusResponeAction, which applies _tempStatus rather
        /// than this statusId.
        /// </summary>
        private void ChangeMySelfStatusRequest(int statusId)
        {
            try
            {
                ImService.ChangeStatusRequest(statusId,
                    ex => { InvokeExceptionAction(ex.Message); }, ChangedStatusResponeAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Change Player Status Exception. {0}", ex.Message);
            }
        }

        private void ChangedStatusResponeAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                // Confirmation applies the pending choice to both SelectedStatus and the player;
                // with no pending choice, or an offline one, nothing changes.
                if (_tempStatus == null)
                    return;
                if (_tempStatus.Id == (int)StatusCodeType.Offline)
                    return;
                SelectedStatus = _tempStatus;
                Player.Status.Id = SelectedStatus.Id;
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Message boxes are shown through the dispatcher; success reports that the invitation was
        /// sent, and failure shows the server's message in a box and also keeps it in
        /// ResDescription.
        /// </summary>
        private void InviteUserCommandCallback(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MetroMessageBox.Show("提示", "邀请已发送。");
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MetroMessageBox.Show("提示", packet.Body.ErrorMsg);
                });
                ResDescription = packet.Body.ErrorMsg;

            }

        }

        #endregion Change Player Status

        #region Login Service

        /// <summary>
        /// After a successful login the buddy list is cleared and reloaded, since
        /// GetBuddiesListRespAction only appends, and the pending status is then re-sent so the
        /// choice that caused the reconnect takes effect; a failed login marks the player offline
        /// and shows the server's message.
        /// </summary>
        private void LoginRespAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BuddiesList.Clear();
                });
                GetBuddiesListRequest(0);
                //Send selected status request
                if (_tempStatus != null)
                {
                    ChangeMySelfStatusRequest(_tempStatus.Id);
                }
            }
            else
            {
                Player.Status.Id = (int)StatusCodeType.Offline;
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        #endregion Login Service

        #region Buddy status changed

        /// <summary>
        /// Pushes for unknown Uids or while offline are ignored; a match updates the node's status
        /// id in place and recounts, so a buddy going from offline to in game raises the online
        /// count by one.
        /// </summary>
        private void BuddyStatusChangedAction(byte[] bytes)
        {
            if (!Player.IsOnline)
                return;

            var packet = new RpcRespone<StatusChanged>();
            packet.Deserialize(ref bytes);
            var body = packet.Body;
            if (body == null)
            {
                return;
            }

            var buddy = BuddiesList.FirstOrDefault(o => o.Uid == body.Uid);
            if (buddy == null)
            {
                return;
            }

            buddy.Status.Id = body.Status;
            SetOnlineStatistics();
        }

        #endregion Buddy status changed

        #region Get Channel

        private void GetChannelListRequest()
        {
            try
            {
                // The reply goes to GetChannelRespAction, request errors to ResDescription, and a
                // synchronous exception is shown and logged.
                ImService.GetChannelList(ex => { InvokeExceptionAction(ex.Message); }, GetChannelRespAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Get ChannelList Exception. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Replaces the whole channel list on the UI thread; every channel gets the body's shared
        /// MaxChannelMember as MaxPeople, BuddyMode 3 and a fixed logo, and a failure is only
        /// logged, leaving the current list.
        /// </summary>
        private void GetChannelRespAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<GetChannelResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ChannelList.Clear();
                    foreach (var channel in body.ChannelInfos)
                    {
                        var item = new BuddyNodeModel()
                        {
                            MaxPeople = body.MaxChannelMember,
                            Uid = channel.ChannelId,
                            BuddyMode = 3,
                            Name = channel.ChannelName,
                            Avatar = "/FenneNia.IM;component/Images/channelLogo.png",
                        };
                        ChannelList.Add(item);
                    }
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(IM)Get ChannelList Error {0}", packet.Body.ErrorMsg);
            }
        }

        #endregion Get Channel

        #region Get Club

        /// <summary>
        /// The int parameter is unused; it exists so the method fits the int messenger registration
        /// for "ReloadClubListMsg".
        /// </summary>
        private void GetClubRequest(int type)
        {
            try
            {
                int uid = Player.Uid;
                ImService.GetClubModelListArgs(uid, ex => { InvokeExceptionAction(ex.Message); }, FindClubRespAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Get Buddies Exception. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Success rebuilds the club node on the UI thread; any failure closes the chat views of
        /// the club (mode 1) and of every team (mode 2) and empties both lists.
        /// </summary>
        private void FindClubRespAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<GetClubResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (header.Code == (int)RpcErrorCode.Success)
                        GetClubInfoData(body);
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Despite their names, removeTeamId holds the club ids and removeClubId the
                    // team ids, matching the modes passed below.
                    var removeTeamId = ClubInfoList.Select(r => r.Uid).ToList();
                    var removeClubId = CorpsInfoList.Select(r => r.Uid).ToList();
                    foreach (var clubId in removeTeamId)
                    {
                        View.DeleteChatView(1, clubId);
                    }
                    foreach (var teamId in removeClubId)
                    {
                        View.DeleteChatView(2, teamId);
                    }
                    ClubInfoList.Clear();
                    CorpsInfoList.Clear();
                });
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
            }
        }

        /// <summary>
        /// Keeps exactly one club node: ClubID must be numeric for long.Parse, and the avatar joins
        /// the badge prefix and photo with a slash, so prefix "p" and photo "a.png" give "p/a.png";
        /// teams are requested only after _clubModel is set because GetCorpsMember reads it.
        /// </summary>
        private void GetClubInfoData(GetClubResp clubModelFromWeb)
        {
            ClubInfoList.Clear();
            _clubModel = new BuddyNodeModel()
            {
                Uid = long.Parse(clubModelFromWeb.ClubID),
                Name = clubModelFromWeb.ClubName,
                BuddyMode = 1,
                Avatar = $"{clubModelFromWeb.BadgeUrlPrefix}/{clubModelFromWeb.Photo}",
            };
            ClubInfoList.Add(_clubModel);
            GetCorpsMember(0);
        }

        /// <summary>
        /// Asks for the club's teams with the club id and a team id of 0; if no club has been
        /// loaded, reading _clubModel.Uid throws inside the try and the message lands in
        /// ResDescription. The int parameter fits the "ReloadCorpsListMsg" registration and is
        /// unused.
        /// </summary>
        private void GetCorpsMember(int type)
        {
            try
            {
                var clubId = _clubModel.Uid;
                long teamId = (0);
                ImService.GetTeamByUserIdArgs(clubId, teamId, ex => { InvokeExceptionAction(ex.Message); },
                    GetMyCorpsListResultAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Get Buddies Exception. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Team ids are captured before the rebuild so chat views for vanished teams can be closed:
        /// with old ids 10 and 11 and new ids 11 and 12, only the view for team 10 is closed.
        /// </summary>
        private void GetMyCorpsListResultAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            var oldTeamIdList = CorpsInfoList.Select(r => r.Uid).ToList();
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<GetClubTeamResp>();
                packet.Deserialize(ref bytes);
                var body = packet.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CorpsInfoList.Clear();
                    foreach (var team in body.TeamResults)
                    {
                        var item = new BuddyNodeModel()
                        {
                            Uid = team.TeamId,
                            BuddyMode = 2,
                            Name = team.TeamName,
                            Avatar = _clubModel.Avatar,
                        };
                       
                        // Asks for this team's member list to reload, keyed by the name of
                        // EnumChatGroupType value 2 followed by the team id.
                        Messenger.Default.Send(((EnumChatGroupType)2).ToString() + item.Uid, "ReloadMemberListMsg");
                        CorpsInfoList.Add(item);
                    }

                    foreach (long teamId in oldTeamIdList)
                    {
                        if (CorpsInfoList.FirstOrDefault(r => r.Uid == teamId) == null)
                        {
                            View.DeleteChatView(2, teamId);
                        }
                    }
                });
            }
            else
            {
                // On failure every previously known team's chat view is closed and the list
                // emptied.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var teamId in oldTeamIdList)
                    {
                        View.DeleteChatView(2, teamId);
                    }
                    CorpsInfoList.Clear();
                });
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
            }
        }
        #endregion Get Club

        #region GetBuddiesList

        /// <summary>
        /// The int parameter is unused; it fits the "ReloadBuddyListMsg" registration, and the
        /// reply goes to GetBuddiesListRespAction.
        /// </summary>
        private void GetBuddiesListRequest(int type)
        {
            try
            {
                ImService.GetBuddiesListRequest(ex => { InvokeExceptionAction(ex.Message); }, GetBuddiesListRespAction);
            }
            catch (Exception ex)
            {
                ResDescription = ex.Message;
                Loger.ErrorFormat("(IM)Get Buddies Exception. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Appends one node per returned buddy without clearing or checking for existing Uids, so a
        /// reload meant to replace the list must clear it first, as LoginRespAction does; counts
        /// are refreshed once after all are added.
        /// </summary>
        private void GetBuddiesListRespAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == (int)RpcErrorCode.Success)
            {
                var packet = new RpcRespone<GetBuddyListResp>();
                packet.Deserialize(ref bytes);
                var buddyInfos = packet.Body.BuddyInfos;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var buddies in buddyInfos.Select(buddy => new BuddyNodeModel()
                    {
                        Uid = buddy.Uid,
                        ParentId = 0,
                        Name = buddy.UserName,
                        Status = { Id = buddy.Status },
                        AvatarId = buddy.AvatarId,
                        Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(buddy.AvatarId)
                    }))
                    {
                        BuddiesList.Add(buddies);
                    }
                    SetOnlineStatistics();
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        #endregion GetBuddiesList

        #region Public Method

        /// <summary>
        /// Shared error callback for the requests in this class: the message only reaches
        /// ResDescription and is not logged.
        /// </summary>
        private void InvokeExceptionAction(string message)
        {
            ResDescription = message;
        }

        /// <summary>
        /// Writes "online/total": with 5 buddies of which 2 are offline, the root shows "3/5" and
        /// OnlineCount becomes 3.
        /// </summary>
        private void SetOnlineStatistics()
        {
            RootNode.Statistics = $"{GetOnlineCount()}/{BuddiesList.Count}";
            Player.OnlineCount = GetOnlineCount();
        }

        private int GetOnlineCount()
        {
            // Any status other than offline counts as online, including in-game, matching, away
            // and busy codes.
            return BuddiesList.Count(nodeModel => nodeModel.Status.Id != (int)StatusCodeType.Offline);
        }

        #endregion Public Method

        #endregion Methods
    }
}
