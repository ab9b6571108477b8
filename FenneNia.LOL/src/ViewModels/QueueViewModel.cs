/*
 * A WPF view model for the lobby's team panel, which keeps the player's team as five bound slots
 * and handles the notices that change it. Commands send requests through the queue service, each
 * with a callback, and every callback follows one pattern: read the response header, then
 * deserialize either the expected body or an RpcError whose text goes to an error property. Slot 0
 * always holds the local player and is rebuilt by InitQueue; other members fill the first empty
 * slots, and empty slots are moved to the end when someone leaves. Team id, invitation flag,
 * notice type and the target room are also written to the shared UserInfo state, which other views
 * read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.LOL.Views;
using FenneNia.LOL.Views.MessagesView;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.LOL.ViewModels
{
    /// <summary>
    /// Five-slot team panel that talks to the queue service and reacts to messenger notices from
    /// the server.
    /// </summary>
    public class QueueViewModel : LoLViewModelBase
    {
        /// <summary>
        /// Created in the constructor; every request passes a callback method defined below.
        /// </summary>
        private readonly IQueueService _queueService;

        /// <summary>
        /// Kept so that the create and join room callbacks can close the dialog once the server
        /// accepts.
        /// </summary>
        private CreateToWarView _createToWarView;
        /// <summary>
        /// Remembered when a kick is sent, because KickOutTeamCommandCallback has to know which
        /// slot to clear and takes only the raw response.
        /// </summary>
        private long _kickUserId;
        /// <summary>
        /// Number of filled slots. Joins and team loads raise it, while exits and own kicks lower
        /// it. When it falls back to 1, the panel resets to solo through InitQueue.
        /// </summary>
        private int _teamCount;

        /// <summary>
        /// Backing field for Invitation, which TeamId recomputes whenever it changes.
        /// </summary>
        private bool _myInvitation;

        /// <summary>
        /// -1 means not in a team. InitQueue sets it, and the create and join room commands test
        /// against it.
        /// </summary>
        private long _myTeamId;
        /// <summary>
        /// Holds five QueueModel slots after InitQueueModelList. A QueueModel with UserId 0 marks
        /// an empty slot.
        /// </summary>
        private ObservableCollection<QueueModel> _myQueueModelList;
        private string _myCreateRoomErrorMsg;
        private string _myGoRoomErrorMsg;
        private string _myRoomId;

        /// <summary>
        /// Builds the solo panel first, so QueueModelList exists before any notice handler below
        /// can touch it.
        /// </summary>
        public QueueViewModel()
        {
            _queueService = new QueueService();

            InitQueue();

            // Each handler is registered by message name. The byte[] handlers receive raw server
            // packets, while the string and object ones come from other parts of the client.
            MessageManager.HandleMessage<byte[]>("NotifyTeamCreateMsg", NotifyTeamCreateCallback);
            MessageManager.HandleMessage<byte[]>("NotifyJoinTeamMsg", NotifyJoinTeamCallback);
            MessageManager.HandleMessage<byte[]>("NotifyKickOutTeamMsg", NotifyKickOutTeamCallback);
            MessageManager.HandleMessage<byte[]>("NotifyExitTeamMsg", NotifyExitTeamCallback);
            MessageManager.HandleMessage<byte[]>("NotifyTeamDestroyMsg", NotifyTeamDestroyCallback);
            MessageManager.HandleMessage<byte[]>("NotifyMatchStartMsg", NotifyMatchStartCallback);
            MessageManager.HandleMessage<byte[]>("MatchRoomCreateMsg", MatchRoomCreateCallback);
            MessageManager.HandleMessage<string>("UpdateAvatar", UpdateAvatarCallback);
            MessageManager.HandleMessage<byte[]>("InviteJoinTeamMsg", InviteJoinTeamCallback);
            // Another view publishes the chosen room here; it only updates UserInfo.ToWarRoom, for
            // the room view to read.
            MessageManager.HandleMessage<object>("LolOpenToWarView", LolOpenToWarViewCallback);
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);
        }

        /// <summary>
        /// Stores the room, or null if the payload is not a MatchRoomInfo, so the room view can
        /// read it from UserInfo.
        /// </summary>
        private void LolOpenToWarViewCallback(object obj)
        {
            UserInfo.ToWarRoom = obj as MatchRoomInfo;
        }

        /// <summary>
        /// Replaces slot 0 with a fresh model built from the current UserInfo profile, so a changed
        /// avatar shows at once. It returns early if the slot list has not been built yet.
        /// </summary>
        private void UpdateAvatarCallback(string obj)
        {
            if (QueueModelList == null) return;
            QueueModelList[0] = new QueueModel
            {
                UserId = UserInfo.UserModel.Uid,
                UserName = UserInfo.UserModel.NickName,
                LolNickName = "英雄联盟",
                AvatarId = UserInfo.UserModel.AvatarId,
                Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(UserInfo.UserModel.AvatarId)
            };
        }

        /// <summary>
        /// Only "NewMatchingView" has an effect: it resets the panel to solo. Every other view name
        /// is ignored.
        /// </summary>
        private void OpenViewCallback(string viewModel)
        {
            switch (viewModel)
            {
                case "GetReadyToWar":
                    break;
                case "NewMatchingView":
                    InitQueue();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Set from incoming invitations in InviteJoinTeamCallback; the room dialog can bind to it.
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// Mirrored into UserInfo.Invitation so other views see the same flag. It notifies only
        /// when the value actually changes.
        /// </summary>
        public bool Invitation
        {
            get { return _myInvitation; }
            set
            {
                if (_myInvitation == value)
                {
                    return;
                }
                _myInvitation = value;
                UserInfo.Invitation = value;
                OnPropertyChanged(() => Invitation);
            }
        }

        /// <summary>
        /// Setting a team id also writes UserInfo.TeamId and recomputes Invitation.
        /// </summary>
        public long TeamId
        {
            get { return _myTeamId; }
            set
            {
                if (_myTeamId == value)
                {
                    return;
                }
                _myTeamId = value;
                UserInfo.TeamId = value;
                // Invitation becomes true only when the team id equals the player's own uid.
                Invitation = value == UserInfo.Uid;
                OnPropertyChanged(() => TeamId);
            }
        }

        /// <summary>
        /// Setting a new collection raises a change notice, so the bound panel picks up the list
        /// that InitQueueModelList builds.
        /// </summary>
        public ObservableCollection<QueueModel> QueueModelList
        {
            get { return _myQueueModelList; }
            set
            {
                if (_myQueueModelList == value)
                {
                    return;
                }
                _myQueueModelList = value;
                OnPropertyChanged(() => QueueModelList);
            }
        }

        /// <summary>
        /// Shown in the create-room dialog, set by CreateRoomCallback when the server refuses.
        /// </summary>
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

        /// <summary>
        /// Shown in the join-room dialog, set by GoToWarCommand when the room id is empty or by
        /// JoinRoomRoomCallback when the server refuses.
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
        /// Room number typed into the join dialog; JoinRoomRoomCallback clears it after every
        /// attempt.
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

        private ICommand _exitTeamCommand;

        public ICommand ExitTeamCommand
        {
            get
            {
                // Leaving the team resets the panel whether the server accepts or refuses (see
                // ExitTeamCommandCallback).
                return _exitTeamCommand ?? (_exitTeamCommand = new RelayCommand(() =>
                {
                    _queueService.ExitTeam(ExitTeamCommandCallback, TeamId);
                }));
            }
        }

        private ICommand _kickOutTeamCommand;

        public ICommand KickOutTeamCommand
        {
            get
            {
                return _kickOutTeamCommand ??
                       (_kickOutTeamCommand = new RelayCommand<long>(e =>
                       {
                           // Stored before sending so the response handler can find this member's
                           // slot.
                           _kickUserId = e;
                           _queueService.KickOutTeam(KickOutTeamCommandCallback, e);
                       }));
            }
        }

        private ICommand _showSearchAddCommand;

        public ICommand ShowSearchAddCommand
        {
            get
            {
                return _showSearchAddCommand ?? (_showSearchAddCommand = new RelayCommand(() =>
                {
                    // NotifyType 0 is the team-invite type, the same value InviteJoinTeamCallback
                    // and InviteResultAciton use for team invites.
                    UserInfo.NotifyType = 0;
                    var win = new SearchAdd
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    win.ShowDialog();
                }));
            }
        }


        private ICommand _startToWarCommand;

        public ICommand StartToWarCommand
        {
            get
            {
                // Order of checks: refuse status 4 and status 1 with a message box, then need a
                // selected card, then show the coin notices, then run the legitimacy check, and
                // only then start matching.
                return _startToWarCommand ?? (_startToWarCommand = new RelayCommand(() =>
                {
                    AppSounds.Match.Play();
                    if (UserInfo.UserModel.Status.Id == 4)
                    {
                        MetroMessageBox.Show("提示", "您已经在匹配中，无法多次匹配！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (UserInfo.UserModel.Status.Id == 1)
                    {
                        MetroMessageBox.Show("提示", "您已经在游戏中，无法启动多个游戏！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    // No selected card means no match type to send, so the command does nothing.
                    if (UserInfo.SelectedCardItem == null)
                        return;

                    // This notice is informational only; the match still starts after it.
                    if (UserInfo.SelectedCardItem.BetGold <= 0 && UserInfo.UserModel.Wealth > 5000)
                        MetroMessageBox.Show("提示", "金币大于5000时进入免费场将不会获得金币。");

                    // Shows the frozen stake amount taken from the selected card before the
                    // request is sent.
                    if (UserInfo.SelectedCardItem.BetGold > 0)
                        MetroMessageBox.Show("提示",
                            $"您的{UserInfo.SelectedCardItem.BetGold}金币已被暂时冻结，如未成功进行匹配，系统将在2小时候返还金币，谢谢！");

                    // Stops silently if DefaultLegitimate fails; any prompt is left to that
                    // method.
                    if (!UserInfo.DefaultLegitimate())
                        return;

                    // The card's Sort value is sent as the match type. NotifyMatchStartCallback
                    // maps it back to a card the same way.
                    _queueService.StartMatch(StartMatchallback, UserInfo.SelectedCardItem.Sort);
                }));
            }
        }

        /// <summary>
        /// Handles the reply to StartMatch. A positive RemainTime opens FrozenView; otherwise it
        /// opens the ready view and switches the TV panel to fighting mode.
        /// </summary>
        public void StartMatchallback(byte[] bytes)
        {
            // Reads 18 bytes starting at offset 4 as the response header. Every callback in this
            // class reads its header the same way before looking at the code.
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            // Only code 200 is treated as success. Any other code is read as an RpcError and its
            // text goes to ResDescription.
            if (header.Code == 200)
            {
                var packet = new RpcRespone<StartMatchResultResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // FrozenView is modal and receives the cancel count and remaining time from
                    // the reply.
                    if (packet.Body.RemainTime > 0)
                    {
                        var win = new FrozenView(packet.Body.CancelNumber, packet.Body.RemainTime)
                        {
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        win.ShowDialog();
                    }
                    else
                    {
                        // Builds the "mm:ss" estimate from the seconds value by zero-padding
                        // minutes and seconds. For example, AverageTime 75 gives 1 minute 15
                        // seconds, shown as 01:15 after the prefix.
                        var time = new TimeSpan(0, 0, 0, packet.Body.AverageTime);
                        UserInfo.EstimateTime = "预计时间" + (time.Minutes >= 10 ? time.Minutes.ToString() : "0" + time.Minutes) + ":" + (time.Seconds >= 10 ? time.Seconds.ToString() : "0" + time.Seconds);
                        UserInfo.UserModel.GameType = EnumGameType.LOL;
                        // Asks the main view to switch to the ready screen, through the same
                        // LolOpenView channel this class listens to.
                        MessageManager.SendMessage("LolOpenView", "ReadyGoView");
                        var s = new SetTvStationMsg
                        {
                            TvOpenType = EnumTvOpenType.Vedio,
                            IsStartFighting = true
                        };
                        // Tells the TV panel to play video in fighting mode while matching runs.
                        Messenger.Default.Send(s, "TvSetStatusMsg");
                    }
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Server notice that matching has started for the team, so members who did not press start
        /// also reach the ready screen.
        /// </summary>
        private void NotifyMatchStartCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyMatchStartResp>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Flashes the main window's taskbar entry so a player in another window
                    // notices.
                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);

                    // Inside a team, the local selected card is aligned to the match type the
                    // server reports, matched by Sort.
                    if (UserInfo.TeamId != -1)
                    {
                        UserInfo.SelectedCardItem = UserInfo.CardList.FirstOrDefault(x => x.Sort == packet.Body.MatchType);
                    }

                    // Same "mm:ss" estimate as in StartMatchallback, for example 75 seconds shown
                    // as 01:15.
                    var time = new TimeSpan(0, 0, 0, packet.Body.AverageTime);
                    UserInfo.EstimateTime = "预计时间" + (time.Minutes >= 10 ? time.Minutes.ToString() : "0" + time.Minutes) + ":" + (time.Seconds >= 10 ? time.Seconds.ToString() : "0" + time.Seconds);
                    UserInfo.UserModel.GameType = EnumGameType.LOL;
                    MessageManager.SendMessage("LolOpenView", "ReadyGoView");
                    var s = new SetTvStationMsg
                    {
                        TvOpenType = EnumTvOpenType.Vedio,
                        IsStartFighting = true
                    };
                    Messenger.Default.Send(s, "TvSetStatusMsg");
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        private ICommand _createToWarCommand;

        /// <summary>
        /// Opens room creation directly with the same status checks as the start command. The bool
        /// tells the server whether the player is currently in a team.
        /// </summary>
        public ICommand CreateToWarCommand
        {
            get
            {
                return _createToWarCommand ?? (_createToWarCommand = new RelayCommand(() =>
                {
                    if (UserInfo.UserModel.Status.Id == 4)
                    {
                        MetroMessageBox.Show("提示", "您已经在匹配中，无法多次匹配！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (UserInfo.UserModel.Status.Id == 1)
                    {
                        MetroMessageBox.Show("提示", "您已经在游戏中，无法启动多个游戏！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    // CreateRoomCallback later closes _createToWarView, so this command is reached
                    // from inside the dialog opened by OpenToWarCommand.
                    _queueService.CreateRoom(CreateRoomCallback, TeamId != -1, 0);
                }));
            }
        }

        /// <summary>
        /// Server notice that the team is gone. It picks the text for the reason, shows it only on
        /// the ready screen, and always resets to solo.
        /// </summary>
        private void NotifyTeamDestroyCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyTeamDestroyResp>();
                packet.Deserialize(ref bytes);


                Application.Current.Dispatcher.Invoke(() =>
                {
                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                    string msg;

                    // Types 0, 1 and 2 each map to their own notice text; any other value gets the
                    // generic text from the default branch.
                    switch (packet.Body.DestoryType)
                    {
                        case 0:
                            msg = "队伍解散";
                            break;

                        case 1:
                            msg = "队长下线";
                            break;

                        case 2:
                            msg = "所有成员都退出";
                            break;

                        default:
                            msg = "未知原因";
                            break;
                    }

                    // The system message appears only while the ready-to-war view is showing; in
                    // other views the reset happens silently.
                    if (UserInfo.ShowViewType == ViewType.GetReadyToWar)
                        Messenger.Default.Send(new SysMessageReq("解散通知", msg, SysMessageType.OnlyOne, null), "SysMessageCenterMsg");
                    InitQueue();
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Server notice that a member left. It clears that member's slot, closes the gap, and
        /// drops back to solo when only the player remains.
        /// </summary>
        private void NotifyExitTeamCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyExitTeamResp>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Only NotifyType 0 notices update this panel; others are ignored here.
                    if (packet.Body.NotifyType != 0) return;

                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);

                    // Finds the leaver by uid. If the uid is not in any slot, nothing changes,
                    // including the count.
                    for (int i = 0; i < QueueModelList.Count; i++)
                    {
                        if (QueueModelList[i].UserId == packet.Body.ExitUid)
                        {
                            QueueModelList[i] = new QueueModel();
                            // The count must be lowered before the check below, so that the last
                            // member leaving brings it to 1.
                            _teamCount--;
                            SortQueue(i);
                            break;
                        }
                    }

                    // A count of 1 means only slot 0 is left, so the team view is dropped by
                    // InitQueue.
                    if (_teamCount == 1)
                    {
                        InitQueue();
                    }
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Server notice that someone was kicked. If it is this player, the player is reset to
        /// solo; otherwise that member's slot is cleared and compacted.
        /// </summary>
        private void NotifyKickOutTeamCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyKickOutTeamResp>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (packet.Body.NotifyType != 0) return;

                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                    // The kicked player gets a notice (only on the ready screen) and loses the
                    // team panel.
                    if (UserInfo.Uid == packet.Body.KickedUid)
                    {
                        if (UserInfo.ShowViewType == ViewType.GetReadyToWar)
                            Messenger.Default.Send(new SysMessageReq("移除房间通知", "你已被管理员移除了房间。", SysMessageType.OnlyOne, null), "SysMessageCenterMsg");
                        InitQueue();
                    }
                    else
                    {
                        // For another member, the slot is cleared and the count lowered.
                        for (int i = 0; i < QueueModelList.Count; i++)
                        {
                            if (QueueModelList[i].UserId == packet.Body.KickedUid)
                            {
                                QueueModelList[i] = new QueueModel();
                                _teamCount--;
                                SortQueue(i);
                                return;
                            }
                        }
                    }
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Moves the empty slot at start toward the end so filled slots stay together. For example,
        /// with slots [me,B,C,D,empty], clearing C at 2 swaps it with D and stops at slot 4 because
        /// it is empty, giving [me,B,D,empty,empty].
        /// </summary>
        public void SortQueue(int start)
        {
            // Index 0 and the last index are left alone; the last slot has nothing after it to
            // move forward.
            if (start == 0 || start == QueueModelList.Count - 1)
            {
                return;
            }
            int cout = QueueModelList.Count;
            // Each pass swaps the empty slot one step right, until the next slot is also empty or
            // the end is reached.
            for (int i = start; i < cout - 1; i++)
            {
                // The slot after is already empty, so everything beyond is empty too and the list
                // is compact.
                if (QueueModelList[i + 1].UserId == 0)
                {
                    return;
                }
                var tmp = QueueModelList[i];
                QueueModelList[i] = QueueModelList[i + 1];
                QueueModelList[i + 1] = tmp;
            }
        }

        /// <summary>
        /// Server notice that a member joined. The member goes into the first empty slot and the
        /// count rises.
        /// </summary>
        private void NotifyJoinTeamCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyJoinTeamResp>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (packet.Body.NotifyType != 0) return;

                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);

                    // Scans left to right for UserId 0. If all five slots are full, the joiner is
                    // not shown and the count does not change.
                    for (int i = 0; i < QueueModelList.Count; i++)
                    {
                        if (QueueModelList[i].UserId == 0)
                        {
                            var model = new QueueModel
                            {
                                UserId = packet.Body.UserBasicInfo.UserId,
                                AvatarId = packet.Body.UserBasicInfo.AvatarId,
                                Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(packet.Body.UserBasicInfo.AvatarId),
                                Email = packet.Body.UserBasicInfo.Email,
                                LolNickName = packet.Body.UserBasicInfo.GameNickName,
                                Mobile = packet.Body.UserBasicInfo.Mobile,
                                UserName = packet.Body.UserBasicInfo.UserName
                            };
                            QueueModelList[i] = model;
                            // The loop stops after one placement, so a single notice never fills
                            // more than one slot.
                            _teamCount++;
                            break;
                        }
                    }
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Server notice that a team was formed. It rebuilds the slots from scratch, sets the team
        /// id, then loads the member list.
        /// </summary>
        private void NotifyTeamCreateCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Here the body is deserialized inside the dispatcher call, unlike most
                    // handlers which read it before.
                    var packet = new RpcRespone<NotifyTeamCreateResp>();
                    packet.Deserialize(ref bytes);

                    // The list must be rebuilt before ToAreaList, which writes members by index
                    // into the five empty slots.
                    InitQueueModelList();
                    TeamId = packet.Body.TeamId;
                    ToAreaList(packet.Body.TeamMembers);
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Copies server member records into slots by position, so member i goes to slot i and the
        /// first member replaces the player's own slot 0. It adds one to _teamCount per member
        /// without resetting it first.
        /// </summary>
        private void ToAreaList(List<UserBasicInfo> infos)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                var model = new QueueModel
                {
                    UserId = infos[i].UserId,
                    AvatarId = infos[i].AvatarId,
                    Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(infos[i].AvatarId),
                    Email = infos[i].Email,
                    LolNickName = infos[i].GameNickName,
                    Mobile = infos[i].Mobile,
                    UserName = infos[i].UserName,
                };
                // Indexes beyond the existing slots are not guarded here; callers rely on the
                // member list fitting the five slots.
                QueueModelList[i] = model;
                _teamCount++;
            }
        }

        /// <summary>
        /// Reply to this player's own kick request. It clears the slot of _kickUserId, compacts the
        /// slots, and resets if only the player is left.
        /// </summary>
        private void KickOutTeamCommandCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    for (int i = 0; i < QueueModelList.Count; i++)
                    {
                        // Matches on the uid saved when the command ran, since the reply body is
                        // not read here.
                        if (QueueModelList[i].UserId == _kickUserId)
                        {
                            QueueModelList[i] = new QueueModel();
                            _teamCount--;
                            SortQueue(i);
                            break;
                        }
                    }

                    // Kicking the last other member leaves a count of 1 and returns the panel to
                    // solo.
                    if (_teamCount == 1)
                    {
                        InitQueue();
                    }
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Reply to leaving the team. The panel is reset on both success and failure, and a failure
        /// also stores the error text.
        /// </summary>
        private void ExitTeamCommandCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                InitQueue();
            }
            else
            {
                InitQueue();
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Reply to room creation. On success it records the room in UserInfo, closes the dialog
        /// and switches to the room view; on failure the text shows in the dialog.
        /// </summary>
        private void CreateRoomCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AppSounds.Match.Play();
                    var packet = new RpcRespone<CreateRoomResp>();
                    packet.Deserialize(ref bytes);

                    // The room must be in UserInfo before the view switch, since the room view
                    // reads it from there.
                    UserInfo.ToWarRoom = packet.Body.Room;

                    // Closes the dialog that OpenToWarCommand opened and stored.
                    _createToWarView.Close();
                    MessageManager.SendMessage("LolOpenView", "ToWarView");
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                CreateRoomErrorMsg = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Reply to joining a room by number, with the same flow as CreateRoomCallback but reading
        /// a JoinRoomResp.
        /// </summary>
        private void JoinRoomRoomCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var packet = new RpcRespone<JoinRoomResp>();
                    packet.Deserialize(ref bytes);

                    UserInfo.ToWarRoom = packet.Body.Room;

                    _createToWarView.Close();
                    MessageManager.SendMessage("LolOpenView", "ToWarView");
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                GoRoomErrorMsg = p.Body.ErrorMsg;
            }
            // Runs after either branch, so the room number field is emptied after every attempt.
            RoomId = "";
        }

        private ICommand _goToWarCommand;

        /// <summary>
        /// Joins a room by the typed number. An empty or null number is refused in the dialog
        /// before any status check or request.
        /// </summary>
        public ICommand GoToWarCommand
        {
            get
            {
                return _goToWarCommand ?? (_goToWarCommand = new RelayCommand(() =>
                {
                    if (RoomId == null || RoomId.Equals(string.Empty))
                    {
                        GoRoomErrorMsg = "请输入房间号";
                        return;
                    }

                    if (UserInfo.UserModel.Status.Id == 4)
                    {
                        MetroMessageBox.Show("提示", "已经在匹配中，无法多次匹配！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (UserInfo.UserModel.Status.Id == 1)
                    {
                        MetroMessageBox.Show("提示", "已经在游戏中，无法启动多个游戏！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    // Sent with an empty second argument and a flag that is true only when the
                    // player is in a team.
                    _queueService.JoinRoom(JoinRoomRoomCallback, RoomId, "", TeamId != -1, 0);
                }));
            }
        }

        private ICommand _openToWarCommand;

        /// <summary>
        /// Opens the create/join room dialog bound to this view model, after the same status and
        /// legitimacy checks as the start command.
        /// </summary>
        public ICommand OpenToWarCommand
        {
            get
            {
                return _openToWarCommand ?? (_openToWarCommand = new RelayCommand(() =>
                {
                    if (UserInfo.UserModel.Status.Id == 4)
                    {
                        MetroMessageBox.Show("提示", "已经在匹配中，无法多次匹配！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (UserInfo.UserModel.Status.Id == 1)
                    {
                        MetroMessageBox.Show("提示", "已经在游戏中，无法启动多个游戏！", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (!UserInfo.DefaultLegitimate())
                        return;

                    // The dialog is kept in _createToWarView so the room callbacks can close it.
                    // ShowDialog blocks until it closes.
                    _createToWarView = new CreateToWarView
                    {
                        DataContext = this,
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    _createToWarView.ShowDialog();
                }));
            }
        }

        /// <summary>
        /// Server-pushed room creation, for example for a team member. It records the room and
        /// switches to the room view without touching any dialog.
        /// </summary>
        private void MatchRoomCreateCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var packet = new RpcRespone<CreateRoomResp>();
                    packet.Deserialize(ref bytes);

                    UserInfo.ToWarRoom = packet.Body.Room;

                    MessageManager.SendMessage("LolOpenView", "ToWarView");
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Server invitation. Invitations with GameId other than 1 are ignored; the rest set
        /// RoomName and UserInfo.NotifyType and show a confirm prompt for the notice type.
        /// </summary>
        private void InviteJoinTeamCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<InviteJoinTeamResp>();
                packet.Deserialize(ref bytes);

                // A successful header with no body is dropped without any prompt.
                if (packet.Body == null)
                {
                    return;
                }

                if (packet.Body.GameId != 1) return;

                RoomName = packet.Body.RoomName;
                // Stored so that InviteResultAciton, which receives only the prompt result, knows
                // how to read the prompt's parameter.
                UserInfo.NotifyType = packet.Body.NotifyType;
                switch (packet.Body.NotifyType)
                {
                    case 0:
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                            // For a team invite, the parameter passed to the prompt is the bare
                            // inviter uid, and InviteResultAciton casts it to long.
                            Messenger.Default.Send(new SysMessageReq("邀请", $"是否接受“{packet.Body.FromUserName}”的英雄联盟组队邀请？", packet.Body.FromUid, SysMessageType.OkOrCancel, InviteResultAciton), "SysMessageCenterMsg");
                        });

                        break;

                    case 1:
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                            // For a room invite, the parameter is an array of inviter uid and room
                            // name, which InviteResultAciton reads as obj[0] and obj[1].
                            Messenger.Default.Send(new SysMessageReq("约战邀请", $"是否接受“{packet.Body.FromUserName}”的英雄联盟约战邀请？", new object[] { packet.Body.FromUid, packet.Body.RoomName }, SysMessageType.OkOrCancel, InviteResultAciton), "SysMessageCenterMsg");
                        });
                        break;

                    case 2:
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                            // The tournament prompt uses the same uid and room-name array as a
                            // room invite, so both are accepted the same way.
                            Messenger.Default.Send(new SysMessageReq("赛事邀请", $"请加入“{packet.Body.ContestName}”比赛，比赛即将开始，当前阶段：{packet.Body.FromUserName}。", new object[] { packet.Body.FromUid, packet.Body.RoomName }, SysMessageType.OkOrCancel, InviteResultAciton), "SysMessageCenterMsg");
                        });
                        break;
                }
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Runs when the invite prompt closes. Any result other than Confirm does nothing; a
        /// confirm moves navigation to the game and accepts according to the stored notice type.
        /// </summary>
        public void InviteResultAciton(SysMessageResp resp)
        {
            if (resp.Result != SysMessageResult.Confirm) return;
            Messenger.Default.Send("Games", "NavigationTopMsg");
            Messenger.Default.Send("LOL", "NavigationLeftMsg");
            // The array cast is done only for types 1 and 2, because type 0 carries a single uid,
            // not an array.
            object[] obj = null;
            if (UserInfo.NotifyType != 0)
                obj = (object[])resp.OutParam;
            switch (UserInfo.NotifyType)
            {
                case 0:
                    // Type 0 accepts a team invite. Since UserInfo.NotifyType holds the type of
                    // the latest invite, a newer invite changes how an older prompt's result is
                    // read.
                    _queueService.AcceptInviteJoinTeam(AcceptInviteJoinTeamCallback, (long)resp.OutParam);
                    break;

                case 1:
                    // Types 1 and 2 both join the inviter's room by uid and room name.
                    _queueService.AcceptInviteJoinRoom(AcceptInviteJoinRoomCallback, (long)obj[0], (string)obj[1]);
                    break;

                case 2:
                    _queueService.AcceptInviteJoinRoom(AcceptInviteJoinRoomCallback, (long)obj[0], (string)obj[1]);
                    break;
            }
        }

        /// <summary>
        /// Reply to accepting a room invite. It stores the room and switches to the room view on
        /// the UI thread.
        /// </summary>
        private void AcceptInviteJoinRoomCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<AcceptInviteJoinRoomResp>();
                packet.Deserialize(ref bytes);

                UserInfo.ToWarRoom = packet.Body.Room;

                Application.Current.Dispatcher.Invoke(() => MessageManager.SendMessage("LolOpenView", "ToWarView"));
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Reply to accepting a team invite. It opens the matching view if needed, then rebuilds
        /// the slots from the team members and sets the team id.
        /// </summary>
        private void AcceptInviteJoinTeamCallback(byte[] bytes)
        {
            var headerPackBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerPackBuffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<MatchTeamResultResp>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Switching the view first is safe because the "NewMatchingView" message
                    // resets the panel through OpenViewCallback, and the code below then
                    // overwrites it.
                    if (UserInfo.ShowViewType != ViewType.GetReadyToWar)
                    {
                        MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                    }

                    // Same order as NotifyTeamCreateCallback: empty slots first, then the team id,
                    // then the members by index.
                    InitQueueModelList();
                    TeamId = packet.Body.TeamId;
                    ToAreaList(packet.Body.TeamMembers);
                });
            }
            else
            {
                var p = new RpcRespone<RpcError>();
                p.Deserialize(ref bytes);
                ResDescription = p.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Resets to solo: no team, a count of zero, invitations allowed, five empty slots with the
        /// player in slot 0. It runs on the dispatcher so it can be called from network callbacks.
        /// </summary>
        private void InitQueue()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The TeamId setter recomputes Invitation from the uid comparison, so Invitation
                // is set explicitly on the next line, after it.
                TeamId = -1;
                // The count starts at zero even though slot 0 is filled here; only joins and
                // ToAreaList raise it.
                _teamCount = 0;
                Invitation = true;
                InitQueueModelList();

                // Slot 0 shows the player's own profile, with a fixed game nickname label.
                QueueModelList[0] = new QueueModel
                {
                    UserId = UserInfo.UserModel.Uid,
                    UserName = UserInfo.UserModel.NickName,
                    LolNickName = "英雄联盟",
                    AvatarId = UserInfo.UserModel.AvatarId,
                    Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(UserInfo.UserModel.AvatarId)
                };
            });
        }

        /// <summary>
        /// Replaces the list with a new collection of five empty models. A new instance, rather
        /// than the cleared one, raises the property change so bindings refresh.
        /// </summary>
        private void InitQueueModelList()
        {
            if (QueueModelList != null)
            {
                QueueModelList.Clear();
                QueueModelList = null;
            }

            QueueModelList = new ObservableCollection<QueueModel>();

            // Five slots is the team size this panel shows. Every index-based write in this class
            // assumes these five slots exist.
            for (int i = 0; i < 5; i++)
            {
                QueueModelList.Add(new QueueModel());
            }
        }
    }
}
