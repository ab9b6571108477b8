/*
 * Runs one matchmaking round: a start request, a waiting clock, the server's match-found and
 * all-ready pushes, and launching the game client. Commands and messenger handlers call
 * IMatchFlowService with an error callback and a response callback. Each response parses a header,
 * treats code 200 as success and otherwise reads an RpcError. _matchData, set by
 * Refresh(MatchModel), is shared state: the start request reads its selected type, the match-found
 * push fills in the match id and both players, and the ready request and game launch reuse it.
 * Going back to the home page is done by sending "游戏主页" on "HsChangeWorkSpace".
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Hearthstone;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Hearthstone.Services;
using FenneNia.Hearthstone.ViewModels.Match;
using FenneNia.Hearthstone.Views;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.Hearthstone.ViewModels
{
    internal class MatchFlowViewModel : BindableBase, IWorkSpace
    {
        private readonly IMatchFlowService _matchFlowService;
        private bool _isCompleted;
        private string _matchTimeText;
        private DateTime _startTime;
        private string _estimateTime;
        private TypeModel _matchRule;
        /// <summary>
        /// Counts the wait once a second on the UI dispatcher; it is started only by ShowMatchTimer
        /// and halted by StopMatchTimer.
        /// </summary>
        private readonly DispatcherTimer _matchTimer;
        private PlayerProfileModel _bluePlayer;
        private PlayerProfileModel _redPlayer;
        /// <summary>
        /// Null until Refresh(MatchModel) runs; the start and ready requests dereference it, so a
        /// round must begin through that overload or after an earlier call to it.
        /// </summary>
        private MatchModel _matchData;
        public IMatchFlowView View { get; set; }

        public ICommand StartMatchCmd { get; set; }
        public ICommand CancelMatchCmd { get; set; }

        private readonly PlayerModel _player;

        public MatchFlowViewModel(PlayerModel player)
        {
            _player = player;
            _matchFlowService = new MatchFlowService();
            StartMatchCmd = new RelayCommand(StartMatchInvoke);
            CancelMatchCmd = new RelayCommand(CancelMatchInvoke);

            // Ready and cancel arrive as string messages whose text is ignored; the two byte[]
            // tokens carry raw server pushes that are parsed here.
            Messenger.Default.Register<string>(this, "HsReadyGame", ReadyGameInvoke);
            Messenger.Default.Register<string>(this, "HsCancelGame", CancelGameInvoke);
            Messenger.Default.Register<byte[]>(this, "HsNotifyMatchSuccessedMsg", MatchSuccessedInvoke);
            Messenger.Default.Register<byte[]>(this, "HsNotifyAllReadiedMsg", StartGameInvoke);

            _matchTimer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            _matchTimer.Tick += MatchTimerOnTick;
        }

        /// <summary>
        /// Chaining to the other constructor registers the handlers and builds the timer before
        /// Refresh sends the first start request.
        /// </summary>
        public MatchFlowViewModel(PlayerModel player, MatchModel matchData)
            : this(player)
        {
            Refresh(matchData);
        }

        public string Name
        {
            get { return "匹配流程"; }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            set
            {
                SetProperty(ref _isCompleted, value);
                // IsNotCompleted is derived, so it needs its own change notice whenever
                // IsCompleted is set.
                OnPropertyChanged(() => IsNotCompleted);
            }
        }

        public bool IsNotCompleted
        {
            get { return !IsCompleted; }
        }

        public string EstimateTime
        {
            get { return _estimateTime; }
            set { SetProperty(ref _estimateTime, value); }
        }

        public string MatchTimeText
        {
            get { return _matchTimeText; }
            set { SetProperty(ref _matchTimeText, value); }
        }

        public TypeModel MatchRule
        {
            get
            {
                // Created on first read so bindings get an empty model instead of null before a
                // match supplies one.
                return _matchRule ?? (_matchRule = new TypeModel());
            }
            set { SetProperty(ref _matchRule, value); }
        }

        public PlayerProfileModel BluePlayer
        {
            // Same lazy default as MatchRule; the match-found push later replaces it with one
            // side's profile.
            get { return _bluePlayer ?? (_bluePlayer = new PlayerProfileModel()); }
            set
            {
                SetProperty(ref _bluePlayer, value);
            }
        }

        public PlayerProfileModel RedPlayer
        {
            get { return _redPlayer ?? (_redPlayer = new PlayerProfileModel()); }
            set
            {
                SetProperty(ref _redPlayer, value);
            }
        }

        #region IWorkSpace Members

        public void Refresh()
        {
            // Reuses the last match data, restarts the clock at 00:00 and sends a new start
            // request.
            IsCompleted = false;
            ShowMatchTimer();
            StartMatchCmd.Execute(null);
        }

        public void Refresh(MatchModel matchData)
        {
            _matchData = matchData;
            // MatchRule mirrors the selected type for display; its Sort field is what the start
            // request sends.
            MatchRule = _matchData.SelectedType;
            IsCompleted = false;
            ShowMatchTimer();
            StartMatchCmd.Execute(null);
        }
        public void ClearUp()
        {
        }

        public void Release()
        {
            // Leaving the workspace stops and detaches the clock and asks the server to cancel
            // before the messenger handlers are dropped.
            StopMatchTimer();
            _matchTimer.Tick -= MatchTimerOnTick;
            CancelMatchCmd.Execute(null);
            Messenger.Default.Unregister(this);
        }

        #endregion

        #region "按钮命令"

        private void StartMatchInvoke()
        {
            // Send failures go to ExceptionAction, which stops the clock, shows the message and
            // returns home; replies go to StartMatchAction.
            _matchFlowService.StartMatchReq(_matchData.SelectedType.Sort, ex=> { ExceptionAction(ex.Message); }, StartMatchAction);
        }

        private void CancelMatchInvoke()
        {
            _matchFlowService.CancelMatchReq(ex =>
            {
                ExceptionAction(ex.Message);
            }, CancelMatchResp);
        }

        private void ReadyGameInvoke(string msg)
        {
            // MatchId is assigned by MatchSuccessedInvoke, so this relies on a match-found push
            // having arrived.
            _matchFlowService.ConfirmReadyReq(_matchData.MatchId, ex =>
            {
                ExceptionAction(ex.Message);
            }, ReadyGameResp);
        }

        private void CancelGameInvoke(string msg)
        {
            CancelMatchCmd.Execute(null);
        }

        #endregion

        #region "收到服务器推送"

        //对战双方配置完成
        private void MatchSuccessedInvoke(byte[] bytes)
        {
            #region 解析

            // The header is read into a separate buffer; its Code decides whether the whole packet
            // is parsed as a match result or as an RpcError.
            byte[] buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<Domain.Entity.Hearthstone.MatchSuccessResp>();
                packet.Deserialize(ref bytes);
                // A reply without a body, or without either side's user, cannot fill the ready
                // view, so the round is cancelled.
                if (packet.Body == null ||
                    packet.Body.BlueSideUser == null ||
                    packet.Body.RedSideUser == null)
                {
                    CancelMatchCmd.Execute(null);
                    return;
                }
                PlayerProfileModel bluePlayer = new PlayerProfileViewModel(packet.Body.BlueSideUser).PlayerProfile;
                PlayerProfileModel redPlayer = new PlayerProfileViewModel(packet.Body.RedSideUser).PlayerProfile;
                BluePlayer = bluePlayer;
                RedPlayer = redPlayer;
                // Avatars are set after assignment on the same objects that _matchData now holds,
                // so both the bound properties and _matchData carry them.
                BluePlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(BluePlayer.AvatarId);
                RedPlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(RedPlayer.AvatarId);
                _matchData.MatchId = packet.Body.MatchId;
                _matchData.BluePlayer = bluePlayer;
                _matchData.RedPlayer = redPlayer;
                // The clock stops and IsCompleted flips before the ready view opens; with no View
                // attached the state still changes but no dialog is shown.
                StopMatchTimer();
                IsCompleted = true;
                if (View == null) return;
                View.ShowReadyView();
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                //匹配失败
                Loger.ErrorFormat("(Hs)Match Successed Failed. {0}", packet.Body.ErrorMsg);
            }
            #endregion
        }

        //双方都点击游戏进入按钮
        private void StartGameInvoke(byte[] bytes)
        {
            // Pushes that arrive while the player is in any other game type are ignored.
            if (_player.GameType != EnumGameType.Free && _player.GameType != EnumGameType.Ranking)
            {
                return;
            }
            #region 解析
            byte[] buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);

            if (header.Code == 200)
            {
                // Without a View the game is not launched and no workspace change is sent.
                if (View == null)
                    return;

                View.CloseReadyView();
                try
                {
                    UserSettingModel userSetting = UserSettingUtil.GetInstance().GetUserSetting();
                    // The client path comes from user settings; _matchData, with the match id and
                    // players filled in earlier, is then sent on "HsChangeWorkSpace".
                    System.Diagnostics.Process.Start(userSetting.HsGamePath);
                    Messenger.Default.Send(_matchData, "HsChangeWorkSpace");
                }
                catch (Exception)
                {
                    // Any failure in reading settings, starting the process or sending is handled
                    // on the UI thread: the clock stops, the error sound plays, a message is shown
                    // and the Hs setting page opens.
                    Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        StopMatchTimer();
                        AppSounds.Error.Play();
                        MetroMessageBox.Show("提示", "启动游戏失败，请检测游戏路径是否设置正确。", MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                        Messenger.Default.Send(EnumSettingType.HsSetting, "OpenSettingView");
                    }));
                }
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Ready Game Failed. {0}", packet.Body.ErrorMsg);
            }

            #endregion
        }

        #endregion

        #region "请求返回处理"

        private void StartMatchAction(byte[] bytes)
        {
            byte[] buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<StartMatchResultResp>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                {
                    return;
                }
                // A positive RemainTime is a waiting penalty, shown in a modal dialog with the
                // give-up count and remaining seconds. If the dialog reports IsFinished, the start
                // request is sent again; otherwise the clock stops and the page goes home. The
                // return skips the estimate below.
                if (packet.Body.RemainTime > 0)
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        var punVm = new PunishmentViewModel(new PunishmentModel() { GiveUpCount = packet.Body.CancelNumber, RemainingSecond = packet.Body.RemainTime });
                        var punView = new PunishmentView() { Owner = Application.Current.MainWindow, DataContext = punVm };
                        punView.ShowDialog();
                        if (punVm.IsFinished)
                        {
                            StartMatchCmd.Execute(null);
                        }
                        else
                        {
                            StopMatchTimer();
                            Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                        }
                    }));
                    return;
                }

                // AverageTime is in seconds, and only its minutes and seconds parts are shown,
                // zero-padded: 75 gives "01:15" and 3700 gives "01:40".
                TimeSpan time = new TimeSpan(0, 0, 0, packet.Body.AverageTime);
                EstimateTime = (time.Minutes >= 10 ? time.Minutes.ToString() : "0" + time.Minutes) + ":" +
                               (time.Seconds >= 10 ? time.Seconds.ToString() : "0" + time.Seconds);
                // Called again once the server accepts, so the wait clock restarts at 00:00 from
                // this point.
                ShowMatchTimer();
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                //匹配失败
                Loger.ErrorFormat("(Hs)Get EstimateTime Failed. {0}", packet.Body.ErrorMsg);
                StopMatchTimer();

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show("匹配失败", packet.Body.ErrorMsg, MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                    Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                }));
            }
        }

        private void CancelMatchResp(byte[] bytes)
        {
            byte[] buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);

            // Only a successful cancel leaves the page; a refused one is logged and the page stays
            // as it is.
            if (header.Code == 200)
            {
                StopMatchTimer();
                Loger.ErrorFormat("(Hs)Cancel Match Successed.");
                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Loger.ErrorFormat("(Hs)Cancel Match Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        private void ReadyGameResp(byte[] bytes)
        {
            byte[] buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref buffer);

            // Success needs no action here: the game starts when the all-ready push reaches
            // StartGameInvoke.
            if (header.Code == 200)
            {

            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Loger.ErrorFormat("(Hs)Ready Failed. {0}", packet.Body.ErrorMsg);

                // A refused ready cancels the whole match, which on success returns home.
                CancelMatchCmd.Execute(null);
            }
        }

        #endregion

        #region "等待时间"

        private void ShowMatchTimer()
        {
            // The first instant of DateTime serves as a zero counter, and "mm:ss" hides hours:
            // after 125 ticks it shows "02:05", and after an hour it wraps to "00:00".
            _startTime = new DateTime(1, 1, 1, 0, 0, 0, 0);
            MatchTimeText = _startTime.ToString("mm:ss");
            _matchTimer.IsEnabled = true;
            _matchTimer.Start();
        }

        private void StopMatchTimer()
        {
            _matchTimer.Stop();
            _matchTimer.IsEnabled = false;
        }

        /// <summary>
        /// Each tick adds one second and reformats the text; DispatcherTimer ticks on the
        /// dispatcher thread, so the bound text can be set directly.
        /// </summary>
        private void MatchTimerOnTick(object sender, EventArgs e)
        {
            _startTime = _startTime.AddSeconds(1);
            MatchTimeText = _startTime.ToString("mm:ss");
        }

        #endregion

        private void ExceptionAction(string msg)
        {
            // Handles transport failures of every request; the UI work is posted to the
            // application dispatcher, and the page then goes back home.
            Loger.ErrorFormat("(Hs)Match Request Failed. {0}", msg);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                StopMatchTimer();
                MetroMessageBox.Show("匹配失败", msg, MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
            }));
        }
    }
}
