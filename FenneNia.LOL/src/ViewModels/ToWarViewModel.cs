/*
 * Drives a two-team room screen that runs before a match. It loads the room from
 * UserInfo.ToWarRoom into the GamePlayer and EnemyGamePlayer lists, sends the user's actions (team
 * switch, ready, chat, bet, kick, exit, start) through an IToWarServiec, and applies server
 * notices that arrive as byte arrays through MessageManager and Messenger. Most byte handlers
 * first read a response header and treat Code 200 as success; other codes are decoded as RpcError,
 * whose message goes to ResDescription. An empty RoomId marks that the user has left the room, and
 * Init reloads everything whenever the view named ToWarView is opened. When a room-created notice
 * arrives, both teams are copied into UserInfo.GamePlayers and the game client is opened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.LOL.Views;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.LOL.ViewModels
{
    /// <summary>
    /// Holds the state of one room at a time: the team lists, room fields and chat are overwritten
    /// by Init, not kept per room.
    /// </summary>
    public class ToWarViewModel : LoLViewModelBase
    {
        #region Field

        /// <summary>
        /// Created in the constructor and used for every request; each call takes the callback that
        /// will receive the raw reply bytes.
        /// </summary>
        private IToWarServiec _iServiec;

        private ICommand _exitTeamCommand;

        private ICommand _sendMessageCmd;

        /// <summary>
        /// Team id, chat label and colour of the local user. It is filled just before SendRoomMsg
        /// so that SendRoomCallback echoes the message with the team the user was in when it was
        /// sent.
        /// </summary>
        private Tuple<int, string, Color> _teamTuple;

        private ICommand _addTeamLeftCmd;

        private ICommand _addTeamRightCmd;

        private ICommand _showSearchAddCommand;

        private ICommand _exitRoomCommand;

        private ICommand _readyRoomCommand;

        private ICommand _startRoomMatchCommand;

        private ICommand _kickoutRoomCommand;
        private MatchRoomInfo _myRoomModel;

        /// <summary>
        /// True only on the owner's client once a room is loaded; the BetGold setter checks it
        /// before pushing a bet to the server.
        /// </summary>
        private bool _myInvitation;

        /// <summary>
        /// False only when the loaded room's owner id is -1.
        /// </summary>
        private bool _myMatch;

        /// <summary>
        /// Doubles as the local ready state: the label 准备 means not ready, and any other label
        /// means ready.
        /// </summary>
        private string _myReadyText;

        private string _myRoomId;

        private string _myMapName;

        private string _myMatchMode;

        /// <summary>
        /// Starts at 10000 when Init resets the fields, then takes the room's value when a room is
        /// loaded.
        /// </summary>
        private int _myBetGold;

        private string _msgContent;
        private string _sentContent;

        private FlowDocument _myFlowDocument;

        /// <summary>
        /// Used to tag the referee's chat lines and cleared when the referee leaves.
        /// </summary>
        private RefereeInfo _myRefereeResultInfo;
        #endregion

        public ICommand ExitTeamCommand
        {
            get
            {
                return _exitTeamCommand ?? (_exitTeamCommand = new RelayCommand(() =>
                {

                }));
            }
        }

        /// <summary>
        /// Empty input sends nothing. The team id sent is Item1 of GetTeamFromUserId: 1 for
        /// GamePlayer, 0 for EnemyGamePlayer and -1 when the user is in neither list.
        /// </summary>
        public ICommand SendMessageCmd
        {
            get
            {
                return _sendMessageCmd ?? (_sendMessageCmd = new RelayCommand(() =>
                {
                    if (!string.IsNullOrEmpty(MsgContent))
                    {
                        _teamTuple = GetTeamFromUserId(UserInfo.Uid);
                        _sentContent = MsgContent;
                        _iServiec.SendRoomMsg(SendRoomCallback, MsgContent, _teamTuple.Item1);
                    }
                }));
            }
        }
        /// <summary>
        /// Looks the id up in both lists. EnemyGamePlayer is checked last, so an id present in both
        /// gets the second team. Example: a user only in EnemyGamePlayer gets (0, 队伍2, Yellow), and
        /// an unknown id gets (-1, empty string, default Color).
        /// </summary>
        private Tuple<int, string, Color> GetTeamFromUserId(long userId)
        {
            Tuple<int, string, Color> t = Tuple.Create(-1, string.Empty, new Color());
            if (GamePlayer != null)
            {
                QueueModel q = GamePlayer.FirstOrDefault(o => o.UserId == userId);
                if (q != null)
                {
                    t = Tuple.Create(1, "队伍1", Colors.CornflowerBlue);
                }
            }
            if (EnemyGamePlayer != null)
            {
                QueueModel q = EnemyGamePlayer.FirstOrDefault(o => o.UserId == userId);
                if (q != null)
                {
                    t = Tuple.Create(0, "队伍2", Colors.Yellow);
                }
            }
            return t;
        }


        /// <summary>
        /// Checks locally before asking the server. A user already on the left gets a message and
        /// no request is sent; a user on the right who is ready is told to cancel ready first. Team
        /// number 1 is sent, and the local move happens only in JoinRoomLeftTeam after the server
        /// accepts.
        /// </summary>
        public ICommand AddTeamLeftCmd
        {
            get
            {
                return _addTeamLeftCmd ?? (_addTeamLeftCmd = new RelayCommand(() =>
                {
                    QueueModel existInLeft = GamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (existInLeft != null)
                    {
                        iMessageBox.Show("您已经在队伍里了。");
                        return;
                    }
                    QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (existInRight != null && existInRight.Ready)
                    {
                        iMessageBox.Show("请取消准备后再调整队伍。");
                        return;
                    }
                    _iServiec.JoinRoomTeam(JoinRoomLeftTeam, 1);
                }));
            }
        }

        /// <summary>
        /// Mirror of AddTeamLeftCmd for the right list: it refuses if the user is already there or
        /// is ready on the left, sends team number 2, and moves the user in JoinRoomRightTeam.
        /// </summary>
        public ICommand AddTeamRightCmd
        {
            get
            {
                return _addTeamRightCmd ?? (_addTeamRightCmd = new RelayCommand(() =>
                {
                    QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (existInRight != null)
                    {
                        iMessageBox.Show("您已经在队伍里了。");
                        return;
                    }
                    QueueModel existInLeft = GamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (existInLeft != null && existInLeft.Ready)
                    {
                        iMessageBox.Show("请取消准备后再调整队伍。");
                        return;
                    }
                    _iServiec.JoinRoomTeam(JoinRoomRightTeam, 2);
                }));
            }
        }

        /// <summary>
        /// UserInfo.NotifyType is set to 1 before the dialog opens. ShowDialog blocks until the
        /// search window closes, and the main window is its owner so that it opens centred over it.
        /// </summary>
        public ICommand ShowSearchAddCommand
        {
            get
            {
                return _showSearchAddCommand ?? (_showSearchAddCommand = new RelayCommand(() =>
                {
                    UserInfo.NotifyType = 1;
                    SearchAdd searchAdd = new SearchAdd
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    searchAdd.ShowDialog();
                }));
            }
        }

        /// <summary>
        /// Only sends the request; RoomId is reset and the view switched in ExitRoomCallback, and
        /// only on success.
        /// </summary>
        public ICommand ExitRoomCommand
        {
            get
            {
                return _exitRoomCommand ?? (_exitRoomCommand = new RelayCommand(() =>
                {
                    _iServiec.ExitRoom(ExitRoomCallback);
                }));
            }
        }

        /// <summary>
        /// The label decides the flag. While it reads 准备 the user is not ready, so 1 is sent; any
        /// other label sends 0. The label itself is flipped only in ReadyRoomCallback.
        /// </summary>
        public ICommand ReadyRoomCommand
        {
            get
            {
                return _readyRoomCommand ?? (_readyRoomCommand = new RelayCommand(() =>
                {
                    _iServiec.ReadyRoom(ReadyRoomCallback, ReadyText.Equals("准备") ? 1 : 0);
                }));
            }
        }

        public ICommand StartRoomMatchCommand
        {
            get
            {
                return _startRoomMatchCommand ?? (_startRoomMatchCommand = new RelayCommand(() =>
                {
                    _iServiec.StartRoomMatch(StartRoomMatchCallback);
                }));
            }
        }

        /// <summary>
        /// The parameter is the target's user id, and kicking oneself is refused locally. The id is
        /// stored in KickoutTargetUid before the request because the callback receives only the
        /// reply bytes and needs it to know whom to remove.
        /// </summary>
        public ICommand KickoutRoomCommand
        {
            get
            {
                return _kickoutRoomCommand ?? (_kickoutRoomCommand = new RelayCommand<long>(e =>
                {
                    if (e == UserInfo.Uid)
                    {
                        iMessageBox.Show("不能踢出自己。");
                        return;
                    }
                    KickoutTargetUid = e;
                    _iServiec.KickoutRoom(KickoutRoomCallback, e);
                }));
            }
        }

        /// <summary>
        /// Holds only the latest kick target. KickoutRoomCallback reads it when the reply comes, so
        /// it always removes whoever was stored last.
        /// </summary>
        public long KickoutTargetUid { get; set; }

        public MatchRoomInfo RoomModel
        {
            get
            {
                return _myRoomModel;
            }
            set
            {
                // Reference comparison, so a new object with the same content still raises a
                // change notice.
                if (ReferenceEquals(_myRoomModel, value))
                {
                    return;
                }
                _myRoomModel = value;
                OnPropertyChanged(() => RoomModel);
            }
        }

        public bool Invitation
        {
            get
            {
                return _myInvitation;
            }
            set
            {
                if (_myInvitation == value)
                {
                    return;
                }
                _myInvitation = value;
                OnPropertyChanged(() => Invitation);
            }
        }

        public bool Match
        {
            get
            {
                return _myMatch;
            }
            set
            {
                if (_myMatch == value)
                {
                    return;
                }
                _myMatch = value;
                OnPropertyChanged(() => Match);
            }
        }

        public string ReadyText
        {
            get
            {
                return _myReadyText;
            }
            set
            {
                if (_myReadyText == value)
                {
                    return;
                }
                _myReadyText = value;
                OnPropertyChanged(() => ReadyText);
            }
        }

        public string RoomId
        {
            get
            {
                return _myRoomId;
            }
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

        public string MapName
        {
            get
            {
                return _myMapName;
            }
            set
            {
                if (_myMapName == value)
                {
                    return;
                }
                _myMapName = value;
                OnPropertyChanged(() => MapName);
            }
        }

        public string MatchMode
        {
            get
            {
                return _myMatchMode;
            }
            set
            {
                if (_myMatchMode == value)
                {
                    return;
                }
                _myMatchMode = value;
                OnPropertyChanged(() => MatchMode);
            }
        }

        public int BetGold
        {
            get
            {
                return _myBetGold;
            }
            set
            {
                if (_myBetGold == value)
                {
                    return;
                }
                _myBetGold = value;
                // On the owner's client every change to a non-negative value is also sent to the
                // server with SetBet. Negative values are stored and shown but never sent, and
                // non-owners only update the display.
                if (Invitation && value >= 0)
                {
                    _iServiec.SetBet(SetBetCallback, 0, value);
                }
                OnPropertyChanged(() => BetGold);
            }
        }

        public string MsgContent
        {
            get { return _msgContent; }
            set { SetProperty(ref _msgContent, value); }
        }

        /// <summary>
        /// No document is created here. Init only clears one that is already set, and the chat
        /// handlers call FlowDocument.Blocks.Add, so a document must be assigned before any chat
        /// arrives.
        /// </summary>
        public FlowDocument FlowDocument
        {
            get { return _myFlowDocument; }
            set
            {
                if (Equals(_myFlowDocument, value))
                {
                    return;
                }

                _myFlowDocument = value;
                OnPropertyChanged(() => FlowDocument);
            }
        }

        public RefereeInfo RefereeResultInfo
        {
            get
            {
                return _myRefereeResultInfo;
            }
            set
            {
                // Reference comparison: assigning a fresh RefereeInfo, as NotifyExitTeamCallback
                // does, always raises the change notice.
                if (ReferenceEquals(_myRefereeResultInfo, value))
                {
                    return;
                }
                _myRefereeResultInfo = value;
                OnPropertyChanged(() => RefereeResultInfo);
            }
        }

        /// <summary>
        /// Init runs before the handlers are registered, so the lists exist before any notice is
        /// handled. Chat arrives through Messenger with this instance as recipient, room notices
        /// come through MessageManager, and LolOpenView carries a view name instead of bytes.
        /// </summary>
        public ToWarViewModel()
        {
            _iServiec = new ToWarServiec();
            Init();
            MessageManager.HandleMessage<byte[]>("JoinTeamMsg", JoinTeamMsgCallback);
            MessageManager.HandleMessage<byte[]>("NotifyJoinTeamMsg", NotifyJoinTeamCallback);
            MessageManager.HandleMessage<byte[]>("DestroyRoomMsg", DestroyRoomCallback);
            MessageManager.HandleMessage<byte[]>("UserReadyMsg", UserReadyMsgCallback);
            MessageManager.HandleMessage<byte[]>("NotifyExitTeamMsg", NotifyExitTeamCallback);
            MessageManager.HandleMessage<byte[]>("BetInfoChangeMsg", BetInfoChangeCallback);
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);
            MessageManager.HandleMessage<byte[]>("NotifyKickOutTeamMsg", NotifyKickOutTeamCallback);
            MessageManager.HandleMessage<byte[]>("NotifyRoomCreatedMsg", NotifyRoomCreatedMsgAction);
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);
        }

        /// <summary>
        /// Removes the kicked user from whichever list holds them. When the kicked id is the local
        /// user, RoomId is cleared and NewMatchingView is requested before the entry is removed.
        /// </summary>
        private void NotifyKickOutTeamCallback(byte[] bytes)
        {
            // The header is read from a slice of the packet first. Only Code 200 leads to decoding
            // the body as the notice type; any other code is decoded as RpcError. The other
            // handlers below follow the same pattern.
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyKickOutTeamResp> packet = new RpcRespone<NotifyKickOutTeamResp>();
                packet.Deserialize(ref bytes);
                // The lists are bound to the view, so they are changed inside Dispatcher.Invoke,
                // which runs the body on the UI thread and waits for it to finish.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    QueueModel existInLeft = GamePlayer.FirstOrDefault(item => item.UserId == packet.Body.KickedUid);
                    if (existInLeft != null)
                    {
                        if (existInLeft.UserId == UserInfo.Uid)
                        {
                            MetroMessageBox.Show("提示", "您已经被踢出房间。");
                            RoomId = "";
                            MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                        }
                        GamePlayer.Remove(existInLeft);
                    }
                    QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == packet.Body.KickedUid);
                    if (existInRight != null)
                    {
                        if (existInRight.UserId == UserInfo.Uid)
                        {
                            RoomId = "";
                            MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                        }
                        EnemyGamePlayer.Remove(existInRight);
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// There is no header check here: the whole packet is decoded as RecvMessage, and a null
        /// body is dropped. The change notice for FlowDocument is raised by hand because adding a
        /// block does not change the property's reference.
        /// </summary>
        private void RecvChatMsgAction(byte[] bytes)
        {
            RpcRespone<RecvMessage> packet = new RpcRespone<RecvMessage>();
            packet.Deserialize(ref bytes);
            if (packet.Body == null)
            {
                return;
            }

            RecvMessage recvMsg = packet.Body;
            MessageModel msg = ToTeamMessage(recvMsg);
            Application.Current.Dispatcher.Invoke(() =>
            {
                Paragraph oneline = ParagraphHelper.CreateGameMsgParagraph(msg.RoleName, msg.From, msg.Content, msg.TextColor);
                FlowDocument.Blocks.Add(oneline);
                OnPropertyChanged(() => FlowDocument);
            });
        }

        /// <summary>
        /// Only system and ZhuShou message types are filled in; any other type returns a
        /// MessageModel with default fields. For those two types the checks run in order and later
        /// ones overwrite earlier ones: the 系统 label in red, then team 1 in blue, team 2 in yellow,
        /// and the referee in orange last. Example: a sender whose id equals RefereeUserId and who
        /// is also in GamePlayer ends up labelled 裁判 with the referee's name.
        /// </summary>
        public MessageModel ToTeamMessage(RecvMessage msg)
        {
            MessageModel model = new MessageModel();
            if (msg.MsgType == (int)EnumMsgType.System || msg.MsgType == (int)EnumMsgType.ZhuShou)
            {
                model.RoleName = "系统";
                model.From = string.Empty;
                model.Content = msg.Text;
                model.TextColor = Colors.Red;
                if (GamePlayer != null)
                {
                    QueueModel q = GamePlayer.FirstOrDefault(o => o.UserId == msg.From);
                    if (q != null)
                    {
                        model.RoleName = "队伍1";
                        model.From = q.UserName;
                        model.TextColor = Colors.CornflowerBlue;
                    }
                }
                if (EnemyGamePlayer != null)
                {
                    QueueModel q = EnemyGamePlayer.FirstOrDefault(o => o.UserId == msg.From);
                    if (q != null)
                    {
                        model.RoleName = "队伍2";
                        model.From = q.UserName;
                        model.TextColor = Colors.Yellow;
                    }
                }
                if (RefereeResultInfo != null)
                {
                    if (msg.From == RefereeResultInfo.RefereeUserId)
                    {
                        model.RoleName = "裁判";
                        model.From = RefereeResultInfo.RefereeUserName;
                        model.TextColor = Colors.DarkOrange;
                    }
                }
            }
            return model;
        }

        private void NotifyRoomCreatedMsgAction(byte[] bytes)
        {
            // The notice is ignored unless the user's game type is one of the two 英雄联盟 values.
            if (UserInfo.UserModel.GameType != EnumGameType.英雄联盟1 && UserInfo.UserModel.GameType != EnumGameType.英雄联盟2)
            {
                return;
            }

            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyRoomCreatedResp> packet = new RpcRespone<NotifyRoomCreatedResp>();
                packet.Deserialize(ref bytes);
                // Only NotifyType 1 acts on the screen; other types are decoded and dropped.
                if (packet.Body.NotifyType == 1)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // A null or whitespace RoomId means this client has already left the room,
                        // so the notice is dropped.
                        if (RoomId == null || RoomId.Trim().Equals(string.Empty))
                        {
                            return;
                        }
                        if (GamePlayer != null)
                        {
                            // Each player is tagged with the team value held in UserInfo and
                            // appended to UserInfo.GamePlayers, which Init replaces with a new
                            // collection.
                            foreach (QueueModel model in GamePlayer)
                            {
                                model.Team = UserInfo.TeamLeft;
                                UserInfo.GamePlayers.Add(model);
                            }
                        }
                        if (EnemyGamePlayer != null)
                        {
                            foreach (QueueModel model in EnemyGamePlayer)
                            {
                                model.Team = UserInfo.TeamRight;
                                UserInfo.GamePlayers.Add(model);
                            }
                        }
                        Messenger.Default.Send(new SysMessageReq("提示", string.Format("英雄联盟：{0}", packet.Body.Msg), SysMessageType.NoBtnOkDefault,null), "SysMessageCenterMsg");
                        // The client is opened after both teams are copied. RoomId is cleared
                        // afterwards, so a repeated notice finds an empty RoomId and is ignored.
                        UserInfo.OpenLolClient();
                        RoomId = "";
                        MessageManager.SendMessage("LolOpenView", "VoteEscView");
                    });
                }
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Neither branch changes any state; the BetGold already shown is kept whatever the reply
        /// says.
        /// </summary>
        private void SetBetCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {

            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
            }
        }

        /// <summary>
        /// Flashes the main window and applies the new bet from the notice. The outer Invoke
        /// already runs on the UI thread, so the inner Invoke runs its body at once. The value goes
        /// through the BetGold setter, so an unchanged value raises no notice.
        /// </summary>
        private void BetInfoChangeCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                    RpcRespone<RoomOptionsChangeResp> packet = new RpcRespone<RoomOptionsChangeResp>();
                    packet.Deserialize(ref bytes);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BetGold = packet.Body.NewBetGold;
                    });
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Reply to the local kick request. The body is never read, so the target comes from
        /// KickoutTargetUid, and it is removed from both lists because it may be in either.
        /// </summary>
        private void KickoutRoomCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                    QueueModel existInLeft = GamePlayer.FirstOrDefault(item => item.UserId == KickoutTargetUid);
                    if (existInLeft != null)
                    {
                        GamePlayer.Remove(existInLeft);
                    }
                    QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == KickoutTargetUid);
                    if (existInRight != null)
                    {
                        EnemyGamePlayer.Remove(existInRight);
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Notices for another room name are ignored. For leave or kick notices the user is removed
        /// from both lists. If that user was the referee, RefereeResultInfo is replaced by a new
        /// object whose Url is the blank page about:blank. A null RefereeResultInfo ends the
        /// handler before that check.
        /// </summary>
        private void NotifyExitTeamCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyExitTeamResp> packet = new RpcRespone<NotifyExitTeamResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (!string.Equals(packet.Body.RoomName, UserInfo.ToWarRoom?.RoomName))
                    {
                        return;
                    }
                    if (packet.Body.NotifyType == (int)EnumNotifyType.离开队伍 || packet.Body.NotifyType == (int)EnumNotifyType.踢出队伍)
                    {
                        FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                        QueueModel existInLeft = GamePlayer.FirstOrDefault(item => item.UserId == packet.Body.ExitUid);
                        if (existInLeft != null)
                        {
                            GamePlayer.Remove(existInLeft);
                        }
                        QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == packet.Body.ExitUid);
                        if (existInRight != null)
                        {
                            EnemyGamePlayer.Remove(existInRight);
                        }
                        if (RefereeResultInfo == null)
                        {
                            return;
                        }
                        if (RefereeResultInfo.RefereeUserId == packet.Body.ExitUid)
                        {
                            RefereeResultInfo = new RefereeInfo
                            {
                                Url = "about:blank"
                            };
                        }
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Echoes the local user's own message into the chat once the server accepts it, using the
        /// label and colour captured in _teamTuple and the text that was sent. The input box is
        /// cleared only on success and only if it still holds that text, so a failed send leaves
        /// the text in place.
        /// </summary>
        private void SendRoomCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyExitTeamResp> packet = new RpcRespone<NotifyExitTeamResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Paragraph oneline = ParagraphHelper.CreateGameMsgParagraph(_teamTuple.Item2, UserInfo.UserModel.UserName, _sentContent, _teamTuple.Item3);
                    FlowDocument.Blocks.Add(oneline);
                    OnPropertyChanged(() => FlowDocument);
                    if (MsgContent == _sentContent) MsgContent = "";
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Applies a member's ready status to their entry in whichever list holds them. Ids found
        /// in neither list are skipped, and notices for another room name are ignored.
        /// </summary>
        private void UserReadyMsgCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<UserReadyResp> packet = new RpcRespone<UserReadyResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (!string.Equals(packet.Body.RoomName, UserInfo.ToWarRoom?.RoomName))
                    {
                        return;
                    }
                    QueueModel exist = GamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                    if (exist != null)
                    {
                        exist.Ready = packet.Body.Status;
                    }
                    QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                    if (existInRight != null)
                    {
                        existInRight.Ready = packet.Body.Status;
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Clearing RoomId marks the user as out of the room, so a later room-created notice is
        /// ignored; then NewMatchingView is requested.
        /// </summary>
        private void ExitRoomCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RoomId = "";
                    MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Only for the room named in UserInfo.ToWarRoom: the reason is shown in the system message
        /// centre, RoomId is cleared and the matching view is requested.
        /// </summary>
        private void DestroyRoomCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<DestroyRoomResp> packet = new RpcRespone<DestroyRoomResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (!string.Equals(packet.Body.RoomName, UserInfo.ToWarRoom?.RoomName))
                    {
                        return;
                    }
                    Messenger.Default.Send(new SysMessageReq("房间解散", string.Format("英雄联盟：{0}", packet.Body.Reason), SysMessageType.NoBtnOkDefault,null), "SysMessageCenterMsg");
                    RoomId = "";
                    MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Moves an existing member between lists and never creates one. TeamId 1 moves the member
        /// from EnemyGamePlayer into GamePlayer, 2 moves them the other way, and other values do
        /// nothing. The same QueueModel object is added and then removed, so its Ready flag and
        /// other fields travel with it. Example: Uid 42 in EnemyGamePlayer with TeamId 1 ends up
        /// only in GamePlayer; if 42 is not in EnemyGamePlayer, nothing changes.
        /// </summary>
        private void JoinTeamMsgCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<JoinTeamResp> packet = new RpcRespone<JoinTeamResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (!string.Equals(packet.Body.RoomName, UserInfo.ToWarRoom?.RoomName))
                    {
                        return;
                    }
                    switch (packet.Body.TeamId)
                    {
                        case 1:
                            {
                                QueueModel model = EnemyGamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                                if (model == null)
                                {
                                    return;
                                }
                                GamePlayer.Add(model);
                                EnemyGamePlayer.Remove(model);
                            }
                            break;
                        case 2:
                            {
                                QueueModel model = GamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                                if (model == null)
                                {
                                    return;
                                }
                                EnemyGamePlayer.Add(model);
                                GamePlayer.Remove(model);
                            }
                            break;
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Notices are matched against RoomId rather than UserInfo.ToWarRoom.RoomName, so once
        /// RoomId is cleared they are ignored. A join or match-success notice builds a new
        /// QueueModel without a Ready value and adds it to GamePlayer when TeamType is 队伍1,
        /// otherwise to EnemyGamePlayer. A referee-join notice replaces RefereeResultInfo.
        /// </summary>
        private void NotifyJoinTeamCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyJoinTeamResp> packet = new RpcRespone<NotifyJoinTeamResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if ((packet.Body.NotifyType == (int)EnumNotifyType.加入队伍 || packet.Body.NotifyType == (int)EnumNotifyType.匹配成功) && packet.Body.RoomName == RoomId)
                    {
                        FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                        QueueModel model = new QueueModel
                        {
                            UserId = packet.Body.UserBasicInfo.UserId,
                            AvatarId = packet.Body.UserBasicInfo.AvatarId,
                            Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(packet.Body.UserBasicInfo.AvatarId),
                            Email = packet.Body.UserBasicInfo.Email,
                            LolNickName = packet.Body.UserBasicInfo.GameNickName,
                            Mobile = packet.Body.UserBasicInfo.Mobile,
                            UserName = packet.Body.UserBasicInfo.UserName,
                            GamePoint = packet.Body.UserBasicInfo.GamePoint
                        };
                        if (packet.Body.TeamType == (int)TeamType.队伍1)
                        {
                            GamePlayer.Add(model);
                        }
                        else
                        {
                            EnemyGamePlayer.Add(model);
                        }
                    }
                    if (packet.Body.NotifyType == (int)EnumNotifyType.裁判加入 && packet.Body.RoomName == RoomId)
                    {
                        RefereeResultInfo = packet.Body.RefereeResultInfo;
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Resets every field to its default and then, when UserInfo.ToWarRoom is set, loads the
        /// room over those defaults. With no room the screen keeps empty lists, the 准备 label and an
        /// empty RoomId. UserInfo.GamePlayers is replaced on every call.
        /// </summary>
        private void Init()
        {
            GamePlayer = new ObservableCollection<QueueModel>();
            EnemyGamePlayer = new ObservableCollection<QueueModel>();
            RoomModel = new MatchRoomInfo();
            UserInfo.GamePlayers = new ObservableCollection<QueueModel>();
            RefereeResultInfo = new RefereeInfo();
            MsgContent = "";
            Match = true;
            ReadyText = "准备";
            MapName = "";
            MatchMode = "";
            // Loading the room's bet goes through the field, so no client sends SetBet for it.
            _myBetGold = 10000;
            OnPropertyChanged(() => BetGold);
            RoomId = "";
            Invitation = true;
            // The chat document is emptied rather than replaced, so the view's reference to it
            // stays valid.
            if (FlowDocument != null)
            {
                FlowDocument.Blocks.Clear();
            }
            if (UserInfo.ToWarRoom == null)
            {
                return;
            }
            RoomModel = UserInfo.ToWarRoom;
            UserInfo.UserModel.GameType = EnumGameType.LOL;
            ToAreaList(UserInfo.ToWarRoom.Team1, GamePlayer);
            ToAreaList(UserInfo.ToWarRoom.Team2, EnemyGamePlayer);
            MapName = UserInfo.ToWarRoom.MapName;
            MatchMode = UserInfo.ToWarRoom.MatchMode;
            _myBetGold = UserInfo.ToWarRoom.BetGold;
            OnPropertyChanged(() => BetGold);
            RoomId = UserInfo.ToWarRoom.RoomName;
            // Invitation becomes true only when the owner id equals the user's own id, which makes
            // the owner's bet edits reach the server.
            Invitation = UserInfo.ToWarRoom.OwnerUid == UserInfo.Uid;
            Match = UserInfo.ToWarRoom.OwnerUid != -1;
            RefereeResultInfo = UserInfo.ToWarRoom.RefereeResultInfo;
        }

        /// <summary>
        /// Flips the label first, then derives the ready flag from the new label. Example: with the
        /// label 准备 the request sent 1; on success the label becomes 取消准备 and Ready is set true on
        /// the user's entry in either list.
        /// </summary>
        private void ReadyRoomCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ReadyText = ReadyText.Equals("准备") ? "取消准备" : "准备";
                    QueueModel existInLeft = GamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (existInLeft != null)
                    {
                        existInLeft.Ready = !ReadyText.Equals("准备");
                    }
                    QueueModel existInRight = EnemyGamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (existInRight != null)
                    {
                        existInRight.Ready = !ReadyText.Equals("准备");
                    }
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Success of AddTeamLeftCmd. The user's own entry is moved from EnemyGamePlayer to
        /// GamePlayer as the same object; if the user is not on the right, nothing changes.
        /// </summary>
        private void JoinRoomLeftTeam(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    QueueModel model = EnemyGamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (model == null)
                    {
                        return;
                    }
                    GamePlayer.Add(model);
                    EnemyGamePlayer.Remove(model);
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Success of AddTeamRightCmd. The user's own entry is moved from GamePlayer to
        /// EnemyGamePlayer, keeping its fields; if it is not on the left, nothing changes.
        /// </summary>
        private void JoinRoomRightTeam(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    QueueModel model = GamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                    if (model == null)
                    {
                        return;
                    }
                    EnemyGamePlayer.Add(model);
                    GamePlayer.Remove(model);
                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Only errors have an effect here, and they are reported through ResDescription.
        /// </summary>
        private void StartRoomMatchCallback(byte[] bytes)
        {
            byte[] bufferRespHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref bufferRespHeader);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {

                });
            }
            else
            {
                RpcRespone<RpcError> packetWrongInfo = new RpcRespone<RpcError>();
                packetWrongInfo.Deserialize(ref bytes);
                ResDescription = packetWrongInfo.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Replaces the contents of list with one QueueModel per room mate, copying each one's
        /// ready flag. A null infos leaves the list empty. When called from the UI thread, Invoke
        /// runs the body directly.
        /// </summary>
        private void ToAreaList(IEnumerable<RoomMateInfo> infos, ObservableCollection<QueueModel> list)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (list != null)
                {
                    list.Clear();
                }
                if (infos == null)
                {
                    return;
                }
                foreach (RoomMateInfo info in infos)
                {
                    list.Add(new QueueModel
                    {
                        UserId = info.UserBasicInfo.UserId,
                        UserName = info.UserBasicInfo.UserName,
                        AvatarId = info.UserBasicInfo.AvatarId,
                        Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(info.UserBasicInfo.AvatarId),
                        Email = info.UserBasicInfo.Email,
                        LolNickName = info.UserBasicInfo.GameNickName,
                        Mobile = info.UserBasicInfo.Mobile,
                        Ready = info.IsReady,
                        GamePoint = info.UserBasicInfo.GamePoint
                    });
                }
            });
        }

        /// <summary>
        /// Any other view name is ignored. Opening ToWarView reloads the room from
        /// UserInfo.ToWarRoom through Init, which also resets the chat and the team lists.
        /// </summary>
        private void OpenViewCallback(string viewName)
        {
            if (viewName.Equals("ToWarView"))
            {
                Init();
            }
        }
    }
}
