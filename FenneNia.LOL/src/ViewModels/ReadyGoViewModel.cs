/*
 * Drives the client side of one match, from queueing through game launch. Server notices arrive as
 * byte frames through the MessageManager handlers registered in the constructor. Each handler
 * checks the response header, then updates the shared UserInfo and the two team collections on the
 * UI thread. Opening ReadyGoView makes DateInit start a per-second count-up on the cancel button.
 * A match-success notice stops that count-up, fills both teams and opens the ready dialog, while a
 * cancel from either side resets everything through DisposableObject. A separate four-second timer
 * watches for the game process once a match id exists and reports the start to the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Domain.Entity.MessageModels;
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
using FenneNia.Domain.Entity.TvStation;
using System.Diagnostics;
using FenneNia.Domain.Models;
using FenneNia.Domain.Entity;
using FenneNia.Domain;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.LOL.ViewModels
{
    public class ReadyGoViewModel : LoLViewModelBase
    {
        private readonly IReadyGoService _readyGoService;

        private int _judgeGame;

        private DispatcherTimer _judgeGameTimer;
        /// <summary>
        /// _btnTextTimer drives the one-second count-up on the cancel button. _Timer polls for the
        /// game process every four seconds for as long as this view model lives.
        /// </summary>
        private DispatcherTimer _btnTextTimer;
        private DispatcherTimer _Timer;

        /// <summary>
        /// Elapsed queue time is held as a DateTime that starts at the first instant DateTime can
        /// represent, so only its minute and second parts are ever shown.
        /// </summary>
        private DateTime _myDateContent;
        public DateTime DateContent
        {
            get
            {
                return _myDateContent;
            }
            set
            {
                if (_myDateContent == value)
                {
                    return;
                }
                _myDateContent = value;
                this.OnPropertyChanged(() => DateContent);
            }
        }
        private string _myTextDateContent;
        public string TextDateContent
        {
            get
            {
                return _myTextDateContent;
            }
            set
            {
                if (_myTextDateContent == value)
                {
                    return;
                }
                _myTextDateContent = value;
                this.OnPropertyChanged(() => TextDateContent);
            }
        }
        private string _myEstimateTime;
        public string EstimateTime
        {
            get
            {
                return _myEstimateTime;
            }
            set
            {
                if (_myEstimateTime == value)
                {
                    return;
                }
                _myEstimateTime = value;
                this.OnPropertyChanged(() => EstimateTime);
            }
        }
        private bool _myCancelVisibility;
        /// <summary>
        /// Controls whether the cancel button shows. It is set false once a match is found or a
        /// room opens, and true again on every reset.
        /// </summary>
        public bool CancelVisibility
        {
            get
            {
                return _myCancelVisibility;
            }
            set
            {
                if (_myCancelVisibility == value)
                {
                    return;
                }
                _myCancelVisibility = value;
                this.OnPropertyChanged(() => CancelVisibility);
            }
        }
        private bool _myInvitation;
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
                this.OnPropertyChanged(() => Invitation);
            }
        }

        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // The cancel request and the TV-station close message go out together. The close
                // does not wait for CancelMatchCallback, so it is sent even if the server rejects
                // the cancel.
                return this._cancelCommand ?? (this._cancelCommand = new RelayCommand(() =>
                {
                    _readyGoService.CancelMatch(CancelMatchCallback);

                    #region  关闭电视台
                    var tvstationMsg = new SetTvStationMsg()
                    {
                        IsForceOpen = false,
                        TvOpenType = EnumTvOpenType.N1,
                        IsStartFighting = false
                    };
                    Messenger.Default.Send(tvstationMsg, "TvSetStatusMsg");
                    #endregion
                }));
            }
        }

        private CardModel _mySelectedCardItem;
        public CardModel SelectedCardItem
        {
            get
            {
                return this._mySelectedCardItem;
            }
            set
            {
                if (_mySelectedCardItem == value)
                {
                    return;
                }
                _mySelectedCardItem = value;
                this.OnPropertyChanged(() => SelectedCardItem);
            }
        }

        public ReadyGoViewModel()
        {
            this._readyGoService = new ReadyGoService();
            // Handlers are registered once per instance and never removed in this class, so every
            // live instance reacts to every later notice.
            MessageManager.HandleMessage<byte[]>("NotifyMatchCancelMsg", NotifyMatchCancelAction);
            MessageManager.HandleMessage<byte[]>("NotifyMatchSuccessMsg", NotifyMatchSuccessAction);
            MessageManager.HandleMessage<byte[]>("NotifyRoomCreatedMsg", NotifyRoomCreatedMsgAction);
            MessageManager.HandleMessage<byte[]>("MatchConfirmMsg", MatchConfirmCallback);
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);
            #region 监测游戏启动
            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer = null;
            }
            // isLogin is captured by the tick lambda and works as a one-shot latch. It is cleared
            // when a start is reported and set again only once the process is gone. For example,
            // if the process is seen on ticks 1 to 3, gone on tick 4 and seen on tick 5, reports
            // go out on ticks 1 and 5 only.
            bool isLogin = true;
            _Timer = new DispatcherTimer();
            _Timer.Interval = new TimeSpan(0, 0, 0, 4);
            _Timer.Tick += (s, a) =>
            {
                // With no match id there is nothing to report, so the process lookup is skipped
                // entirely.
                if (UserInfo.MatchId == null || UserInfo.MatchId.Equals(""))
                {
                    return;
                }

                var process = Process.GetProcessesByName(UserInfo.LOLGameProcessName);
                if (process.Length > 0)
                {
                    if (isLogin)
                    {
                        Loger.Info("(LOL)GameStart ");
                        this._readyGoService.ReportGameStart(ReportGameStartAction, UserInfo.MatchId);
                        isLogin = false;
                    }
                }
                if (process.Length == 0)
                {
                    isLogin = true;
                }
            };
            #endregion
            _Timer.Start();
        }
        /// <summary>
        /// 单条匹配成功确认时刻
        /// </summary>
        /// <param name="bytes"></param>
        private void MatchConfirmCallback(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            // Type 0 is one player's confirm change; other types are ignored here. Status 1 marks
            // that player not ready and any other value marks them ready, on whichever team holds
            // the Uid.
            if (header.Code == 200)
            {
                var packet = new RpcRespone<MatchConfirmResp>();
                packet.Deserialize(ref bytes);
                // type：0 匹配成功剩余5秒未确认  1 全部匹配全部确认成功
                if (packet.Body.Type == 0)
                {
                    // The lookup and update run on the UI thread because the team collections and
                    // their items are bound to the view.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var model1 = GamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                        if (model1 != null)
                        {
                            model1.Ready = packet.Body.Status == 1 ? false : true;
                        }
                        var model2 = EnemyGamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                        if (model2 != null)
                        {
                            model2.Ready = packet.Body.Status == 1 ? false : true;
                        }
                    });
                }
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                // Error text goes to ResDescription rather than to a dialog, and every handler in
                // this class follows the same pattern.
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void ReportGameStartAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<MatchConfirmResp>();
                packet.Deserialize(ref bytes);
                // A confirmed start sets the user's status id to 1 and the game type to
                // GameWarFight, then broadcasts that id under IMSelectedStatusMsg.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UserInfo.UserModel.Status.Id = 1;
                    UserInfo.UserModel.GameType = EnumGameType.GameWarFight;
                    Messenger.Default.Send(UserInfo.UserModel.Status.Id, "IMSelectedStatusMsg");
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void DateInit()
        {
            // Runs when ReadyGoView is opened. It empties both teams, copies the queue settings
            // from UserInfo and restarts the count-up from zero.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (GamePlayer != null)
                {
                    GamePlayer.Clear();
                }
                if (EnemyGamePlayer != null)
                {
                    EnemyGamePlayer.Clear();
                }
                this.SelectedCardItem = UserInfo.SelectedCardItem;
                this.EstimateTime = UserInfo.EstimateTime;
                this.Invitation = UserInfo.Invitation;
                this.CancelVisibility = true;
                this.TextDateContent = "取消匹配 " + "00:00";
                // The count starts at DateTime's first instant, so mm:ss reads 00:00. After 75
                // ticks it reads 01:15, and past 59:59 the minutes wrap back to 00 because hours
                // are not shown.
                DateContent = new DateTime(0001, 01, 01);
                TextDateContent = "取消匹配" + DateContent.ToString("mm:ss");
                // Any earlier count-up timer is stopped before a new one is made, so reopening the
                // view never leaves two timers adding seconds.
                if (_btnTextTimer != null)
                {
                    _btnTextTimer.Stop();
                    _btnTextTimer = null;
                }
                _btnTextTimer = new DispatcherTimer();
                _btnTextTimer.Interval = new TimeSpan(0, 0, 0, 1);
                _btnTextTimer.Tick += (s, a) =>
                {
                    DateContent = DateContent.AddSeconds(1);
                    TextDateContent = "取消匹配" + DateContent.ToString("mm:ss");
                };
                _btnTextTimer.Start();
            });
        }

        /// <summary>
        /// Resets the view to its idle state, and both callers run it on the UI thread. DateContent
        /// is left as it is because DateInit sets it again on the next open.
        /// </summary>
        private void DisposableObject()
        {
            #region 释放对象
            GamePlayer.Clear();
            EnemyGamePlayer.Clear();
            if (_btnTextTimer != null)
            {
                _btnTextTimer.Stop();
                _btnTextTimer = null;
            }
            if (_judgeGameTimer != null)
            {
                _judgeGameTimer.Stop();
                _judgeGameTimer = null;
            }
            TextDateContent = "取消匹配 " + "00:00";
            CancelVisibility = true;
            #endregion
        }

        /// <summary>
        /// 匹配取消
        /// 收到该消息时，停止进入游戏
        /// 正常进行取消匹配
        /// 玩家主动上述操作时不把此消息告知玩家。 
        /// </summary>
        /// <param name="bytes"></param>
        private void NotifyMatchCancelAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyMatchCancelResp>();
                packet.Deserialize(ref bytes);
                // A server-side cancel does the same reset and return to GetReadyToWar as a
                // player's own cancel. It also closes the TV station, which CancelMatchCallback
                // leaves to CancelCommand.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisposableObject();
                    MessageManager.SendMessage("LolOpenView", "GetReadyToWar");

                    #region 关闭电视台
                    var tvstationMsg = new SetTvStationMsg()
                    {
                        IsForceOpen = false,
                        TvOpenType = EnumTvOpenType.N1,
                        IsStartFighting = false
                    };
                    Messenger.Default.Send(tvstationMsg, "TvSetStatusMsg");
                    #endregion
                });

            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void CancelMatchCallback(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                // Only a confirmed cancel resets the view. On a failing code the count-up keeps
                // running and the view stays as it is.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DisposableObject();
                    MessageManager.SendMessage("LolOpenView", "GetReadyToWar");
                });
            }
            else
            {

                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void NotifyMatchSuccessAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<MatchSuccessResp>();
                packet.Deserialize(ref bytes);
                // BeginInvoke queues the work instead of waiting for it, so the receive path is
                // not held while the modal ready dialog below is open.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CancelVisibility = false;
                    // The main window is made to flash, with uint.MaxValue passed as the count to
                    // FlashWindowHepler.
                    FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                    // The count-up timer is stopped but kept; DisposableObject or the next
                    // DateInit discards it.
                    if (_btnTextTimer != null)
                    {
                        _btnTextTimer.Stop();
                    }
                    UserInfo.MatchId = packet.Body.MatchId;
                    UserInfo.CardType = packet.Body.Type;
                    // A fresh shared list must exist before ToAreaList runs, because each player
                    // it builds is added both to a team collection and to UserInfo.GamePlayers.
                    // The blue side maps to TeamLeft and the red side to TeamRight.
                    UserInfo.GamePlayers = new ObservableCollection<QueueModel>();
                    ToAreaList(packet.Body.BlueSideUsers, GamePlayer, UserInfo.TeamLeft);
                    ToAreaList(packet.Body.RedSideUsers, EnemyGamePlayer, UserInfo.TeamRight);
                    var confirmChoiceHero = new ImReadyView();
                    confirmChoiceHero.Owner = Application.Current.MainWindow;
                    confirmChoiceHero.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // ShowDialog holds this queued work until ImReadyView closes.
                    confirmChoiceHero.ShowDialog();
                }));
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void ToAreaList(IEnumerable<UserBasicInfo> infos, ObservableCollection<QueueModel> list, int team)
        {
            // Here it is only called from the UI thread, so Dispatcher.Invoke runs the body at
            // once. A ConfirmStatus of 0 starts a player as ready; any other value starts them not
            // ready.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (list != null)
                {
                    list.Clear();
                }
                foreach (var item in infos)
                {
                    QueueModel model = new QueueModel();
                    model.UserId = item.UserId;
                    model.UserName = item.UserName;
                    model.AvatarId = item.AvatarId;
                    model.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(item.AvatarId);
                    model.Email = item.Email;
                    model.LolNickName = item.GameNickName;
                    model.Mobile = item.Mobile;
                    model.Ready = item.ConfirmStatus == 0 ? true : false;
                    model.Team = team;
                    model.GamePoint = item.GamePoint;
                    list.Add(model);
                    UserInfo.GamePlayers.Add(model);
                }
            });
        }

        private void NotifyRoomCreatedMsgAction(byte[] bytes)
        {
            // Room notices are dropped before the frame is parsed unless the user's game type is
            // WarFight or GameWarFight.
            if (UserInfo.UserModel.GameType != EnumGameType.WarFight && UserInfo.UserModel.GameType != EnumGameType.GameWarFight)
            {
                return;
            }
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<NotifyRoomCreatedResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Storing the match id arms the four-second process watch set up in the
                    // constructor.
                    UserInfo.MatchId = packet.Body.MatchId;
                    switch (packet.Body.NotifyType)
                    {
                        // Type 0 shows the notice, hides cancel, launches the game client and
                        // switches to VoteEscView. Type 1 and unknown types change only the match
                        // id. Type 2 shows a restart notice and switches to NewMatchingView.
                        case 0:
                            Messenger.Default.Send(new SysMessageReq("提示", packet.Body.Msg, SysMessageType.OkCancel,
                            null), "SysMessageCenterMsg");
                            CancelVisibility = false;
                            UserInfo.OpenLolClient();
                            MessageManager.SendMessage("LolOpenView", "VoteEscView");
                            break;
                        case 1:
                            break;
                        case 2:
                            Messenger.Default.Send(new SysMessageReq("重开提示", packet.Body.Msg, SysMessageType.OkCancel,
                            null), "SysMessageCenterMsg");
                            MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                            break;
                        default:
                            break;
                    }
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void ReportGameOver(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            // Success is silent; only a failing code writes the server's error text to
            // ResDescription.
            if (header.Code != 200)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }

        private void OpenViewCallback(string viewModel)
        {
            // Only the ReadyGoView name starts the queue count-up; every other view name sent on
            // LolOpenView is ignored here.
            switch (viewModel)
            {
                case "ReadyGoView":
                    DateInit();
                    break;
                default:
                    break;
            }
        }
    }
}
