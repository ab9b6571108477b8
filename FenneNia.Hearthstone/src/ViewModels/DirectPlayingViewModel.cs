/*
 * Runs the screen for a two-seat match room with an optional referee, from joining through result
 * reporting to leaving. Server notifications arrive as raw byte buffers on Messenger keys
 * registered in the constructor. Each handler decodes a response header, treats code 200 as
 * success and otherwise reads the buffer as an RpcError to log and often show. User commands go
 * out through IGamePlayingService and IInviteJoinService, each with a response callback. The
 * handlers share the match id, room name, both seat profiles and the referee info; ClearUp empties
 * the match id and room name, and from then on the room-bound handlers ignore further messages.
 * Two one-second timers drive an elapsed-time clock and a countdown that gates result posting.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Hearthstone;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.LOL;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Hearthstone.Services;
using FenneNia.Hearthstone.View;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;


namespace FenneNia.Hearthstone.ViewModels
{
    /// <summary>
    /// Holds the bindable state and commands for one room. An instance is reused across matches:
    /// ClearUp resets it for the next room, and only Release detaches it from the messenger.
    /// </summary>
    internal class DirectPlayingViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// The two panel texts double as toggle state. SwitchPanelInvoke compares SwitchPanelText
        /// against them, so the button always names the panel the next click will reveal.
        /// </summary>
        private const string StrRewardPanel = "查看裁判界面";
        private const string StrOptionPanel = "查看比赛界面";

        /// <summary>
        /// Role labels put on chat lines by CreateChatMsg and SendInnerMessageInvoke. Each role is
        /// paired with a fixed text colour there.
        /// </summary>
        private const string StrBlueRole = "主场";
        private const string StrRedRole = "客场";
        private const string StrSysRole = "系统";
        private const string StrRefereeRole = "裁判";

        /// <summary>
        /// Status texts chosen by GetStatusDescrption from a game result. StrPlaying is also the
        /// starting value set by Refresh and InitData.
        /// </summary>
        private const string StrPlaying = "比赛进行中";
        private const string StrVictory = "胜利";
        private const string StrDefeat = "败北";
        private const string StrDraw = "平局";

        /// <summary>
        /// These texts are both button captions and command names. ExcuteCmdByNameAction switches
        /// on the string received on "HsExecuteCmdMsg", and the ready and begin handlers write
        /// these same values back to OptionsSettingVm. So the caption a button shows is the command
        /// it sends next, and changing one text changes which request a click triggers.
        /// </summary>
        private const string StrReadyGame = "准备";
        private const string StrCancelReadyGame = "取消准备";
        private const string StrBeginGame = "开始";
        private const string StrBeginedGame = "已开始";

        /// <summary>
        /// Length of the result countdown in seconds. At one tick per 1000 ms, 180 gives three
        /// minutes before results can be posted.
        /// </summary>
        private const int DelayTotalTime = 180;
        /* Private Fields */
        private int _blueScore;
        private int _redScore;
        /// <summary>
        /// Seconds left on the result countdown. DelayTimerOnTick lowers it by one per tick, from
        /// DelayTotalTime down to zero.
        /// </summary>
        private int _delayTime = DelayTotalTime;
        private bool _isRaceRoom;
        private bool _hasReferee;
        private bool _isExitEnable = true;
        private bool _isResultCmdVisible;
        private bool _isResultCmdEnable;
        private bool _isCompletedCmdVisible;
        private bool _isLeftVictoryCmdEanble;
        private bool _isLeftVictoryCmdVisible;
        private bool _isRightVictoryCmdEnable;
        private bool _isRightVictoryCmdVisible;
        private string _msgContent = string.Empty;
        /// <summary>
        /// Copy of the chat text at send time. SendMessageResp displays this copy and compares it
        /// with MsgContent to tell whether the input box was edited while waiting.
        /// </summary>
        private string _sentContent;
        private string _statusDescription;
        /// <summary>
        /// Starts on the reward-panel text, which matches the first branch of SwitchPanelInvoke.
        /// </summary>
        private string _switchPanelText = StrRewardPanel;
        private string _totalTime;
        private string _roomName;
        /// <summary>
        /// Match id assigned by RoomCreatedAction when the server reports the game has started. It
        /// is empty before that and after ClearUp, and SetResultBtnEanble refuses to enable the
        /// result buttons while it is empty.
        /// </summary>
        private string _matchId;
        private EnumRoomType _roomType;
        /// <summary>
        /// Clock base for TotalTime. It starts at midnight of the minimum date, so its HH:mm:ss
        /// text reads as elapsed time.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Both timers are System.Threading.Timer, so their callbacks run on thread-pool threads. A
        /// null field means the timer is stopped; the Start methods rely on this to avoid creating
        /// a second timer.
        /// </summary>
        private System.Threading.Timer _gameTimer;
        private System.Threading.Timer _delayTimer;
        /// <summary>
        /// Invite the user accepted, kept across a possible exit-room round trip until the accept
        /// request is sent. AcceptInviteJoinRoomAction and ClearUp set it back to null.
        /// </summary>
        private InviteJoinModel _tempInviteModel;
        /// <summary>
        /// The signed-in player. Its Uid is compared with the blue, red and referee ids throughout
        /// to decide which seat this client holds.
        /// </summary>
        private readonly PlayerModel _player;
        private PlayerProfileModel _bluePlayer;
        private PlayerProfileModel _redPlayer;
        private HsRefereeModel _refereeInfo;
        private OptionsSettingViewModel _optionsSettingVm;
        private RefereeLiveViewModel _refereeLiveVm;
        private readonly IInviteJoinService _inviteJoinService;
        private readonly IGamePlayingService _playGameService;
        /// <summary>
        /// Built with this view model; InitStatus passes it combined CtrlStatusType flags to set
        /// control states per room type.
        /// </summary>
        private readonly StatusManager _statusManager;
        /// <summary>
        /// Gold totals per side, as last reported by a reward message of type 2.
        /// </summary>
        private int _redMoney;
        private int _blueMoney;
        private bool _isReferee;

        /* Constructors */
        public DirectPlayingViewModel(PlayerModel player)
        {
            // The services are created here rather than passed in, so each instance has its own
            // pair.
            _player = player;
            _inviteJoinService = new InviteJoinService();
            _playGameService = new GamePlayingService();
            _statusManager = new StatusManager(this);

            /* 裁判结果 */
            VictoryCmd = new RelayCommand(VictoryInvoke);
            DefeatCmd = new RelayCommand(DefeatInvoke);
            DrawCmd = new RelayCommand(DrawInvoke);
            HelperCmd = new RelayCommand(HelperInvoke);

            /* 底部操作 */
            StopGameCmd = new RelayCommand(StopGameInvoke);
            CancelGameCmd = new RelayCommand(CancelGameInvoke);

            /* 聊天事件 */
            CopyBindingNameCmd = new RelayCommand<string>(CopyBindingNameInvoke);
            SendChatMessageCmd = new RelayCommand(SendChatMessageInvoke);
            SendSysMessageCmd = new RelayCommand<string>(SendSysMessageInvoke);
            SendInnerMessageCmd = new RelayCommand<string>(SendInnerMessageInvoke);

            /* 其他 */
            BackToFlowCmd = new RelayCommand(BackToFlowInvoke);
            BackToStartCmd = new RelayCommand(BackToStartInvoke);
            SwitchPanelCmd = new RelayCommand(SwitchPanelInvoke);
            CompletedCmd = new RelayCommand(CompletedInvoke);
            ExitRoomCmd = new RelayCommand(ExitRoomInvoke);
            SelectWinnerCmd = new RelayCommand<string>(SelectWinnerInvoke);

            // Every subscription names this instance as recipient, so Release can drop them all
            // with one Unregister call. Until then each handler runs whenever its key is sent.
            // That is why most handlers first check RoomName, or compare the room name in the
            // packet, before acting.
            Messenger.Default.Register<string>(this, "HsExecuteCmdMsg", ExcuteCmdByNameAction);
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);
            Messenger.Default.Register<byte[]>(this, "HsNotifyGameResultMsg", GameResultAction);
            Messenger.Default.Register<byte[]>(this, "HsNotifyCancelGameMsg", GameCancleAction);
            Messenger.Default.Register<byte[]>(this, "HsNotifyGameOverMsg", GameOverAction);
            Messenger.Default.Register<byte[]>(this, "NotifyJoinTeamMsg", NotifyJoinGameAction);
            Messenger.Default.Register<byte[]>(this, "InviteJoinTeamMsg", InviteJoinRoomAction);
            Messenger.Default.Register<byte[]>(this, "DestroyRoomMsg", DestroyRoomAction);
            Messenger.Default.Register<byte[]>(this, "NotifyExitTeamMsg", NotifyExitTeamAction);
            Messenger.Default.Register<byte[]>(this, "NotifyRoomCreatedMsg", RoomCreatedAction);
            Messenger.Default.Register<byte[]>(this, "UserReadyMsg", PlayerReadiedAction);
            Messenger.Default.Register<byte[]>(this, "RewardGiftMsg", GetRewardGiftMessageInvoke);
        }

        /// <summary>
        /// Chains to the first constructor so commands and subscriptions exist, then loads the
        /// room. A null room leaves the instance in its default state with no timers started.
        /// </summary>
        public DirectPlayingViewModel(PlayerModel player, RoomModel roomData)
            : this(player)
        {
            Refresh(roomData);
        }

        /* Public Properties */
        public IShowMessageView View { get; set; }

        public ICommand VictoryCmd { get; set; }

        public ICommand DefeatCmd { get; set; }

        public ICommand DrawCmd { get; set; }

        public ICommand HelperCmd { get; set; }

        public ICommand StopGameCmd { get; set; }

        public ICommand CancelGameCmd { get; set; }

        public ICommand CopyBindingNameCmd { get; set; }

        public ICommand SendChatMessageCmd { get; set; }

        public ICommand SendSysMessageCmd { get; set; }

        public ICommand SendInnerMessageCmd { get; set; }

        public ICommand BackToFlowCmd { get; set; }

        public ICommand BackToStartCmd { get; set; }

        public ICommand SwitchPanelCmd { get; set; }

        public ICommand CompletedCmd { get; set; }

        public ICommand ExitRoomCmd { get; set; }

        public ICommand SelectWinnerCmd { get; set; }

        /// <summary>
        /// Fixed display name of this workspace, the same for every instance.
        /// </summary>
        public string Name
        {
            get { return "约战游戏"; }
        }

        public EnumRoomType RoomType
        {
            get { return _roomType; }
            set { SetProperty(ref _roomType, value); }
        }

        /// <summary>
        /// SetResultBtnEanble sets this to the inverse of OptionsSettingVm.IsRaceRoom on every call
        /// that passes its guard, not when a room loads.
        /// </summary>
        public bool IsRaceRoom
        {
            get { return _isRaceRoom; }
            set { SetProperty(ref _isRaceRoom, value); }
        }

        public bool HasReferee
        {
            get { return _hasReferee; }
            set { SetProperty(ref _hasReferee, value); }
        }

        public bool IsLeftVictoryCmdEanble
        {
            get { return _isLeftVictoryCmdEanble; }
            set { SetProperty(ref _isLeftVictoryCmdEanble, value); }
        }

        public bool IsLeftVictoryCmdVisible
        {
            get { return _isLeftVictoryCmdVisible; }
            set { SetProperty(ref _isLeftVictoryCmdVisible, value); }
        }

        public bool IsRightVictoryCmdEnable
        {
            get { return _isRightVictoryCmdEnable; }
            set { SetProperty(ref _isRightVictoryCmdEnable, value); }
        }

        public bool IsRightVictoryCmdVisible
        {
            get { return _isRightVictoryCmdVisible; }
            set { SetProperty(ref _isRightVictoryCmdVisible, value); }
        }

        public bool IsResultCmdEnable
        {
            get { return _isResultCmdEnable; }
            set { SetProperty(ref _isResultCmdEnable, value); }
        }

        public bool IsResultCmdVisible
        {
            get { return _isResultCmdVisible; }
            set { SetProperty(ref _isResultCmdVisible, value); }
        }

        public bool IsCompletedCmdVisible
        {
            get { return _isCompletedCmdVisible; }
            set { SetProperty(ref _isCompletedCmdVisible, value); }
        }

        public bool IsExitEnable
        {
            get { return _isExitEnable; }
            set { SetProperty(ref _isExitEnable, value); }
        }

        public string SwitchPanelText
        {
            get { return _switchPanelText; }
            set { SetProperty(ref _switchPanelText, value); }
        }

        public string RoomName
        {
            get { return _roomName; }
            set { SetProperty(ref _roomName, value); }
        }

        /// <summary>
        /// Elapsed play time as HH:mm:ss text, updated once per second by GameTimerOnTick.
        /// </summary>
        public string TotalTime
        {
            get { return _totalTime; }
            set { SetProperty(ref _totalTime, value); }
        }

        public string MsgContent
        {
            get { return _msgContent; }
            set { SetProperty(ref _msgContent, value); }
        }

        public int BlueScore
        {
            get { return _blueScore; }
            set { SetProperty(ref _blueScore, value); }
        }

        public int RedScore
        {
            get { return _redScore; }
            set { SetProperty(ref _redScore, value); }
        }

        public string StatusDescription
        {
            get { return _statusDescription; }
            set { SetProperty(ref _statusDescription, value); }
        }

        /// <summary>
        /// Written from the delay timer's pool thread by DelayTimerOnTick.
        /// </summary>
        public int DelayTime
        {
            get { return _delayTime; }
            set { SetProperty(ref _delayTime, value); }
        }

        public PlayerProfileModel BluePlayer
        {
            // Created on first read, so bindings and Uid comparisons never get null. Setting null,
            // as NotifyExitTeamAction does, makes the next read create an empty profile.
            get { return _bluePlayer ?? (_bluePlayer = new PlayerProfileModel()); }
            set { SetProperty(ref _bluePlayer, value); }
        }

        public PlayerProfileModel RedPlayer
        {
            get { return _redPlayer ?? (_redPlayer = new PlayerProfileModel()); }
            set { SetProperty(ref _redPlayer, value); }
        }

        /// <summary>
        /// Same lazy pattern for the referee. An empty model has an empty RefereeName, which the
        /// referee checks elsewhere read as "no referee".
        /// </summary>
        public HsRefereeModel RefereeInfo
        {
            get { return _refereeInfo ?? (_refereeInfo = new HsRefereeModel()); }
            set { SetProperty(ref _refereeInfo, value); }
        }

        public OptionsSettingViewModel OptionsSettingVm
        {
            // Created on first read and stored without change notification; later assignments
            // through the setter do notify.
            get { return _optionsSettingVm = _optionsSettingVm ?? new OptionsSettingViewModel(); }
            set { SetProperty(ref _optionsSettingVm, value); }
        }

        public RefereeLiveViewModel RefereeLiveVm
        {
            get { return _refereeLiveVm = _refereeLiveVm ?? new RefereeLiveViewModel(); }
            set { SetProperty(ref _refereeLiveVm, value); }
        }

        public int RedMoney
        {
            get { return _redMoney; }
            set { SetProperty(ref _redMoney, value); }
        }

        public int BlueMoney
        {
            get { return _blueMoney; }
            set { SetProperty(ref _blueMoney, value); }
        }

        public bool IsReferee
        {
            get { return _isReferee; }
            set { SetProperty(ref _isReferee, value); }
        }

        /* Public Methods */
        public void Refresh()
        {
            // Restarts the current room for a new round without reloading room data. Scores go
            // back to 0, the status to StrPlaying, the clock to 00:00:00, and the 180-second
            // countdown restarts, which also disables the result buttons.
            BlueScore = 0;
            RedScore = 0;
            StatusDescription = StrPlaying;

            StartPlayTimer();
            StartDelayTimer();
        }

        public void Refresh(RoomModel roomModel)
        {
            // A null room is ignored, so the previous state stays and no timer restarts.
            if (roomModel == null)
                return;

            // InitData must run first because InitStatus reads RefereeInfo, which InitData
            // replaces with the room's referee.
            InitData(roomModel);
            InitStatus(roomModel);

            StartPlayTimer();
            StartDelayTimer();
        }

        public void ClearUp()
        {
            // Writes the backing fields directly, so no change notification is raised for
            // RoomName. Every handler that checks RoomName now sees it empty and drops messages
            // for the old room. Seat profiles, scores and the referee are left as they are.
            _matchId = string.Empty;
            _roomName = string.Empty;
            _tempInviteModel = null;
            OptionsSettingVm.ClearUp();
            RefereeLiveVm.ClearUp();

            // Both timers are disposed and set to null, so the next Start call creates new ones.
            StopDelayTimer();
            StopPlayTimer();
        }

        public void Release()
        {
            // Full teardown: after ClearUp and releasing both child view models, Unregister
            // removes every subscription made in the constructor. From then on the instance
            // receives nothing.
            ClearUp();
            OptionsSettingVm.Release();
            RefereeLiveVm.Release();
            Messenger.Default.Unregister(this);
        }

        /* Private Methods */
        private void InitData(RoomModel roomModel)
        {
            // Copies both profiles from the room. Avatars are resolved only for occupied seats,
            // judged by a non-empty player name.
            BluePlayer = roomModel.BluePlayer;
            RedPlayer = roomModel.RedPlayer;

            if (!string.IsNullOrEmpty(BluePlayer.PlayerName))
            {
                BluePlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(BluePlayer.AvatarId);
            }
            if (!string.IsNullOrEmpty(RedPlayer.PlayerName))
            {
                RedPlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(RedPlayer.AvatarId);
            }

            // If the blue name is non-empty and equals the red name, the method stops here.
            // Scores, status, room name, referee and options then stay as they were before. With
            // an empty blue name this check never stops it, even when red is empty too.
            if (!string.IsNullOrEmpty(BluePlayer.PlayerName) && BluePlayer.PlayerName == RedPlayer.PlayerName)
            {
                return;
            }

            BlueScore = 0;
            RedScore = 0;
            StatusDescription = StrPlaying;
            RoomName = roomModel.RoomName;
            RefereeInfo = roomModel.RefereeInfo;
            OptionsSettingVm.Refresh(roomModel);

            // The owner sitting in the blue seat counts as ready without sending a ready request.
            if (BluePlayer.Uid == roomModel.OwnerUid)
                BluePlayer.IsReady = true;

            // The referee page address is copied even when there is no referee. HasReferee is only
            // ever switched on here, never off, so a true value from before survives loading a
            // room without a referee.
            RefereeLiveVm.WebUrl = RefereeInfo.Url;
            if (!string.IsNullOrEmpty(RefereeInfo.RefereeName))
                HasReferee = true;
        }

        private void InitStatus(RoomModel roomModel)
        {
            // Picks the first control flags by room type; a type outside the four cases sets no
            // flags. COMMON shows only the left victory button, plus begin and invite. RACE shows
            // both victory buttons and ready. COMMONREFEREE shows the completed button.
            // RACEREFEREE shows completed plus options, begin and invite.
            RoomType = roomModel.RoomType;

            switch (roomModel.RoomType)
            {
                case EnumRoomType.COMMON:
                    _statusManager.SetStatus(CtrlStatusType.IsLeftVictoryCmdVisible
                                             | CtrlStatusType.IsResultCmdVisible
                                             | CtrlStatusType.IsExitEnable
                                             | CtrlStatusType.IsOptionVisible
                                             | CtrlStatusType.IsOptionsEnable
                                             | CtrlStatusType.IsBeginCmdVisible
                                             | CtrlStatusType.IsBeginCmdEnable
                                             | CtrlStatusType.IsInviteCmdVisible);
                    break;
                case EnumRoomType.RACE:
                    _statusManager.SetStatus(CtrlStatusType.IsLeftVictoryCmdVisible
                                             | CtrlStatusType.IsRightVictoryCmdVisible
                                             | CtrlStatusType.IsResultCmdVisible
                                             | CtrlStatusType.IsExitEnable
                                             | CtrlStatusType.IsOptionVisible
                                             | CtrlStatusType.IsReadyCmdVisible
                                             | CtrlStatusType.IsReadyCmdEnable);
                    break;
                case EnumRoomType.COMMONREFEREE:
                    _statusManager.SetStatus(CtrlStatusType.IsCompletedCmdVisible
                                             | CtrlStatusType.IsExitEnable
                                             | CtrlStatusType.IsOptionVisible);
                    break;
                case EnumRoomType.RACEREFEREE:
                    _statusManager.SetStatus(CtrlStatusType.IsCompletedCmdVisible
                                             | CtrlStatusType.IsExitEnable
                                             | CtrlStatusType.IsOptionVisible
                                             | CtrlStatusType.IsOptionsEnable
                                             | CtrlStatusType.IsBeginCmdVisible
                                             | CtrlStatusType.IsBeginCmdEnable
                                             | CtrlStatusType.IsInviteCmdVisible);
                    break;
            }

            // The reward panel is offered only in a room with a named referee, and only to users
            // other than that referee.
            if (!string.IsNullOrEmpty(RefereeInfo.RefereeName) && _player.Uid != RefereeInfo.RefereeId)
            {
                RefereeLiveVm.IsRewardVisible = true;
            }
        }

        private void SwitchPanelInvoke()
        {
            // Example: with SwitchPanelText equal to StrRewardPanel, a click shows the referee
            // live page at RefereeInfo.Url, hides options and relabels the button StrOptionPanel.
            // The next click reverses this and loads a blank page to unload the live view. Any
            // other text does nothing.
            if (string.Equals(SwitchPanelText, StrRewardPanel))
            {
                SwitchPanelText = StrOptionPanel;
                RefereeLiveVm.IsRefereeLiveVisible = true;
                OptionsSettingVm.IsOptionVisible = false;
                RefereeLiveVm.WebUrl = RefereeInfo.Url;
            }
            else if (string.Equals(SwitchPanelText, StrOptionPanel))
            {
                SwitchPanelText = StrRewardPanel;
                OptionsSettingVm.IsOptionVisible = true;
                RefereeLiveVm.IsRefereeLiveVisible = false;
                RefereeLiveVm.WebUrl = "about:blank";
            }
        }

        private void CompletedInvoke()
        {
            // The navigation to the referee area is sent right after the exit request, without
            // waiting for ExitRoomResp.
            _playGameService.ExitRoomReq(ex => { ExceptionAction(ex.Message); }, ExitRoomResp);
            Messenger.Default.Send("Referees", "NavigationTopMsg");
        }

        private void ExitRoomInvoke()
        {
            _playGameService.ExitRoomReq(ex => { ExceptionAction(ex.Message); }, ExitRoomResp);
        }

        private void SelectWinnerInvoke(string winnerName)
        {
            // The winner is matched by user name. An equal name runs VictoryCmd; anything else,
            // including null, runs DefeatCmd. Either way the post is from the local player's own
            // side.
            if (string.Equals(_player.UserName, winnerName))
                VictoryCmd.Execute(null);
            else
                DefeatCmd.Execute(null);
        }

        private void ReadyGameResp(byte[] bytes)
        {
            // Every response handler uses this layout. The bytes picked by ReadBuffer(ref bytes,
            // 4, 18) are deserialized as the header. Only on code 200 is the buffer read as the
            // typed payload; any other code reads it as an RpcError.
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                // The seat is found by uid. A local player in neither seat changes no ready flag,
                // but the caption still flips to StrCancelReadyGame.
                if (_player.Uid == BluePlayer.Uid) BluePlayer.IsReady = true;
                if (_player.Uid == RedPlayer.Uid) RedPlayer.IsReady = true;
                OptionsSettingVm.ReadyCmdText = StrCancelReadyGame;
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                // The error box is queued on the UI dispatcher, so it runs on the UI thread
                // whatever thread delivered the response.
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        MetroMessageBox.Show(StrReadyGame, packet.Body.ErrorMsg, MetroMessageBoxButton.OK,
                            MetroMessageBoxDefaultButton.OK);
                    }));
            }
        }

        private void CancelReadyGameResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                if (_player.Uid == BluePlayer.Uid) BluePlayer.IsReady = false;
                if (_player.Uid == RedPlayer.Uid) RedPlayer.IsReady = false;
                OptionsSettingVm.ReadyCmdText = StrReadyGame;
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        MetroMessageBox.Show("取消", packet.Body.ErrorMsg, MetroMessageBoxButton.OK,
                            MetroMessageBoxDefaultButton.OK);
                    }));
            }
        }

        private void BeginGameResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            // On success the room is locked. Exit, option edits and the begin button are disabled,
            // and the caption becomes StrBeginedGame, which ExcuteCmdByNameAction treats as a
            // no-op.
            if (header.Code == 200)
            {
                IsExitEnable = false;
                OptionsSettingVm.IsOptionsEnable = false;
                OptionsSettingVm.IsBeginCmdEnable = false;
                OptionsSettingVm.BeginCmdText = StrBeginedGame;
            }
            else
            {
                // On failure the begin caption and button are restored, so the user can press it
                // again.
                OptionsSettingVm.BeginCmdText = StrBeginGame;
                OptionsSettingVm.IsBeginCmdEnable = true;

                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        MetroMessageBox.Show(StrBeginGame, packet.Body.ErrorMsg, MetroMessageBoxButton.OK,
                            MetroMessageBoxDefaultButton.OK);
                    }));
            }
        }

        private void VictoryInvoke()
        {
            // The buttons are disabled before posting so a result cannot be sent twice while
            // waiting. The three invoke methods post result code 1 for victory, 0 for defeat and 2
            // for draw. The buttons stay disabled until a game-result notice or the countdown
            // turns them back on.
            SetResultBtnEanble(false);
            _playGameService.PostGameResultReq(_matchId, 1, ex => { ExceptionAction(ex.Message); }, VictoryResp);
        }

        private void DefeatInvoke()
        {
            SetResultBtnEanble(false);
            _playGameService.PostGameResultReq(_matchId, 0, ex => { ExceptionAction(ex.Message); }, DefeatResp);
        }

        private void DrawInvoke()
        {
            SetResultBtnEanble(false);
            _playGameService.PostGameResultReq(_matchId, 2, ex => { ExceptionAction(ex.Message); }, DrawResp);
        }

        private void ExitRoomResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            // On success the room is cleared and the home workspace selected. On failure the user
            // stays in the room and sees the server's message.
            if (header.Code == 200)
            {
                ClearUp();
                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Exit Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void VictoryResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                // The confirmation text goes straight into the backing field, then is sent as
                // ordinary chat. SendChatMessageInvoke reads it back through MsgContent, and
                // SendMessageResp later shows it and empties the box.
                _msgContent = "选择了胜利！";
                SendChatMessageCmd.Execute(_msgContent);
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Post Victory Result Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void DefeatResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                _msgContent = "选择了败北！";
                SendChatMessageCmd.Execute(_msgContent);
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Post Defeat Result Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void DrawResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                _msgContent = "选择了平局！";
                SendChatMessageCmd.Execute(_msgContent);
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Post Draw Result Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void ExcuteCmdByNameAction(string cmdName)
        {
            // Dispatches on the caption text. StrReadyGame sends a ready request with status 1,
            // StrCancelReadyGame one with status 0, and StrBeginGame a begin request.
            // StrBeginedGame and any unknown name do nothing.
            switch (cmdName)
            {
                case StrReadyGame:
                    _playGameService.ReadGameReq(
                        1,
                        ex => { ExceptionAction(ex.Message); }, ReadyGameResp);
                    break;

                case StrCancelReadyGame:
                    _playGameService.ReadGameReq(
                        0,
                        ex => { ExceptionAction(ex.Message); }, CancelReadyGameResp);
                    break;

                case StrBeginGame:
                    _playGameService.BeginGameReq(ex => { ExceptionAction(ex.Message); }, BeginGameResp);
                    break;

                case StrBeginedGame:
                    break;
            }
        }

        private void GameResultAction(byte[] bytes)
        {
            // Dropped once ClearUp has emptied the room name, so a result arriving after leaving
            // does not touch this screen.
            if (string.IsNullOrEmpty(RoomName))
                return;

            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<GameResultResp> packet = new RpcRespone<GameResultResp>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                    return;

                ShowGameResult(packet.Body);
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Get Game Result Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void RecvChatMsgAction(byte[] bytes)
        {
            // Chat is shown only while in a room and with a view attached. ToRecvMessage picks the
            // role label and colour from the sender uid.
            if (string.IsNullOrEmpty(RoomName))
                return;

            if (View == null)
                return;

            RpcRespone<RecvMessage> packet = new RpcRespone<RecvMessage>();
            packet.Deserialize(ref bytes);

            if (packet.Body == null)
                return;

            RecvMessage recvMessage = packet.Body;
            MessageModel msgModel = ToRecvMessage(recvMessage);
            View.ShowMessage(msgModel);
        }

        private void GameCancleAction(byte[] bytes)
        {
            if (string.IsNullOrEmpty(RoomName))
                return;

            RpcRespone<CancelGameResp> packet = new RpcRespone<CancelGameResp>();
            packet.Deserialize(ref bytes);

            if (packet.Body == null)
                return;

            // Handles both sides of a cancel request. The named player is blue unless From equals
            // the red uid; that name is only used in the texts.
            PlayerProfileModel player = _bluePlayer;

            if (packet.Body.From == _redPlayer.Uid)
                player = _redPlayer;

            // If Sender is the local player, the packet answers this client's own request. Status
            // 1 means the opponent agreed: the room is cleared and the home workspace selected.
            // Any other status means the match goes on.
            if (packet.Body.Sender == _player.Uid)
            {
                if (packet.Body.Status == 1)
                {
                    string msg = string.Format("您的对手“{0}”已同意取消本局比赛，点击确认后比赛将会取消，金币将会被返还。",
                        player.BindingName);
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                // Inside the dispatched action the room is cleared before the box
                                // is shown. The switch home is sent after Show returns.
                                ClearUp();
                                MetroMessageBox.Show("取消比赛", msg, MetroMessageBoxButton.OK,
                                    MetroMessageBoxDefaultButton.OK);
                                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                            }));
                }
                else
                {
                    string msg = string.Format("您的对手“{0}”不同意取消本局比赛，比赛将继续。", player.BindingName);
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                MetroMessageBox.Show("取消比赛", msg, MetroMessageBoxButton.OK,
                                    MetroMessageBoxDefaultButton.OK);
                            }));
                }
            }
            else
            {
                // Otherwise the opponent asked to cancel. The user's answer goes back as status 1
                // (agree, then leave) or 0 (refuse).
                string msg = string.Format("您的对手“{0}”要求取消本局比赛，点击确认后比赛将会取消，金币将会被返还，确认取消比赛吗？", player.BindingName);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            MetroMessageBoxResult result = MetroMessageBox.Show("取消比赛", msg, MetroMessageBoxButton.YesNo);

                            if (result == MetroMessageBoxResult.OK)
                            {
                                // The agreement is sent first. The home switch and ClearUp follow
                                // without waiting for CancelGameResp, which only logs failures.
                                _playGameService.CancelGameReq(_matchId, 1, ex => { ExceptionAction(ex.Message); },
                                    CancelGameResp);
                                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                                ClearUp();
                            }
                            else
                            {
                                _playGameService.CancelGameReq(_matchId, 0, ex => { ExceptionAction(ex.Message); },
                                    CancelGameResp);
                            }
                        }));
            }
        }

        private void GameOverAction(byte[] bytes)
        {
            if (string.IsNullOrEmpty(RoomName))
                return;

            // The room is cleared in one dispatcher item, and the notice plus navigation are
            // queued as a second. This way the cleared state is applied before the message box
            // appears.
            Application.Current.Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    ClearUp();

                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            MetroMessageBox.Show("结束比赛",
                                "由于用户对方已经放弃了本场比赛，比赛不能正常进行，现已被终止，您消耗的金币已经返还到您的账户上。",
                                MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.OK);
                            Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                        }));
                }));
        }

        private void NotifyJoinGameAction(byte[] bytes)
        {
            RpcRespone<NotifyJoinTeamResp> packet = new RpcRespone<NotifyJoinTeamResp>();
            packet.Deserialize(ref bytes);

            if (packet.Body == null)
                return;

            // Join notices are matched to this room by exact name. A notice without a room name,
            // or arriving while this client has none, is ignored.
            if (string.IsNullOrEmpty(_roomName) || string.IsNullOrEmpty(packet.Body.RoomName))
                return;

            if (!string.Equals(_roomName, packet.Body.RoomName))
                return;

            // Invoke applies the update synchronously on the UI thread before the handler returns.
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    NotifyJoinModel notifyJoin = new NotifyJoinModel();
                    notifyJoin.ToJoinGameModel(packet.Body);

                    // LEFT fills the blue seat and RIGHT the red seat; each gets its avatar, and
                    // that seat's victory button is disabled. Any other team type is taken as a
                    // referee joining: the referee flags turn on and RefereeInfo is replaced.
                    switch (notifyJoin.EnumTeamType)
                    {
                        case EnumTeamType.LEFT:
                            BluePlayer = notifyJoin.JoinPlayerProfile;
                            BluePlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(notifyJoin.JoinPlayerProfile.AvatarId);
                            IsLeftVictoryCmdEanble = false;
                            break;

                        case EnumTeamType.RIGHT:
                            RedPlayer = notifyJoin.JoinPlayerProfile;
                            RedPlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(notifyJoin.JoinPlayerProfile.AvatarId);
                            IsRightVictoryCmdEnable = false;
                            break;
                        default:
                            HasReferee = true;
                            RefereeLiveVm.IsRewardVisible = true;
                            RefereeInfo = notifyJoin.RefereeInfo;
                            break;
                    }

                    // Runs after every join. If the local player is the referee, the reward panel
                    // and both victory buttons are hidden; otherwise both victory buttons are
                    // shown.
                    if (_player.Uid == RefereeInfo.RefereeId)
                    {
                        RefereeLiveVm.IsRewardVisible = false;
                        IsLeftVictoryCmdVisible = false;
                        IsRightVictoryCmdVisible = false;
                    }
                    else
                    {
                        IsLeftVictoryCmdVisible = true;
                        IsRightVictoryCmdVisible = true;
                    }
                })
                );
        }

        private void InviteJoinRoomAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<InviteJoinTeamResp> packet = new RpcRespone<InviteJoinTeamResp>();
                packet.Deserialize(ref bytes);

                InviteJoinModel joiner = new InviteJoinModel();
                joiner.ToInviteJoinModel(packet.Body);

                // Only invites with game id 2 are acted on; others are dropped without a message.
                if (packet.Body != null && packet.Body.GameId == 2)
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                switch (joiner.NotifyType)
                                {
                                    case EnumNotifyJoinType.COMMON:
                                        // Both invite kinds flash the main window and post a
                                        // dialog to the system message centre. The dialog carries
                                        // a new InviteJoinModel holding only FromUid and RoomName,
                                        // which comes back as OutParam to InviteResultAciton.
                                        // COMMON names the sender. RACE puts the race name and
                                        // FromPlayerName into its text.
                                        FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                                        Messenger.Default.Send(
                                            new SysMessageReq("约战邀请",
                                                string.Format("是否接受“{0}”的炉石传说约战邀请？", joiner.FromPlayerName),
                                                new InviteJoinModel()
                                                {
                                                    FromUid = joiner.FromUid,
                                                    RoomName = joiner.RoomName
                                                },
                                                SysMessageType.DIALOG, InviteResultAciton),
                                                "SysMessageCenterMsg");
                                        break;
                                    case EnumNotifyJoinType.RACE:
                                        FlashWindowHepler.StartFlash(Application.Current.MainWindow, uint.MaxValue);
                                        Messenger.Default.Send(
                                            new SysMessageReq("赛事邀请",
                                                string.Format("请加入“{0}”比赛，比赛即将开始，当前阶段：{1}。", joiner.RaceName,
                                                    joiner.FromPlayerName),
                                                new InviteJoinModel()
                                                {
                                                    FromUid = joiner.FromUid,
                                                    RoomName = joiner.RoomName
                                                },
                                                SysMessageType.DIALOG, InviteResultAciton),
                                                "SysMessageCenterMsg");
                                        break;
                                }
                            }));
                }
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Invite Join Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void InviteResultAciton(SysMessageResp resp)
        {
            // Continues only when the dialog result is OK. The out-parameter is kept in
            // _tempInviteModel across the next asynchronous steps.
            if (resp.Result != SysMessageResult.OK)
                return;

            _tempInviteModel = resp.OutParam as InviteJoinModel;

            // A room name with no match id means this client sits in a room whose game has not
            // started. It leaves that room first, and JoinNewRoomResp sends the accept afterwards.
            // With a match id set, the accept goes out without leaving.
            if (!string.IsNullOrEmpty(_roomName) && string.IsNullOrEmpty(_matchId))
            {
                _playGameService.ExitRoomReq(ex => { ExceptionAction(ex.Message); }, JoinNewRoomResp);
                return;
            }

            // The home workspace is looked up by its key. If it is missing or not a
            // GameHomeViewModel, the invite is dropped and _tempInviteModel stays set.
            IWorkSpace workSpace = WorkSpaceManager.GetByKey("游戏主页");
            GameHomeViewModel vm = workSpace as GameHomeViewModel;

            if (vm == null)
                return;

            // Accepting needs a bound account. If none is bound, the binding dialog opens first.
            if (string.IsNullOrEmpty(vm.RelaAccountVm.BattleAccount))
            {
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            BindingAccountView view = new BindingAccountView() { Owner = Application.Current.MainWindow };
                            BindingAccountViewModel model = new BindingAccountViewModel();
                            view.DataContext = model;
                            model.View = view;

                            // ShowDialog returns true only when the binding view closes with a
                            // positive result; any other outcome drops the invite. After a
                            // successful binding, the account list is refreshed before accepting.
                            var dlgResult = view.ShowDialog();
                            if (dlgResult.HasValue && dlgResult.Value)
                            {
                                vm.RelaAccountVm.GetBindAccountCmd.Execute(null);
                                _inviteJoinService.AcceptInviteJoinRoomReq(_tempInviteModel.FromUid,
                                    _tempInviteModel.RoomName,
                                    ex => { ExceptionAction(ex.Message); },
                                    AcceptInviteJoinRoomAction);
                            }
                        }));
            }
            else
            {
                _inviteJoinService.AcceptInviteJoinRoomReq(_tempInviteModel.FromUid, _tempInviteModel.RoomName,
                    ex => { ExceptionAction(ex.Message); },
                    AcceptInviteJoinRoomAction);
            }
        }

        private void JoinNewRoomResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                // After leaving the old room, the local status is reset to id 0 and GameType Init,
                // then broadcast. Init also lets RoomCreatedAction accept creation notices again.
                _player.Status.Id = 0;
                _player.GameType = EnumGameType.Init;
                Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");

                _inviteJoinService.AcceptInviteJoinRoomReq(_tempInviteModel.FromUid,
                    _tempInviteModel.RoomName,
                    ex => { ExceptionAction(ex.Message); },
                    AcceptInviteJoinRoomAction);
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Joon New Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void AcceptInviteJoinRoomAction(byte[] bytes)
        {
            // The pending invite is dropped before the header is checked, so it is used up whether
            // the accept succeeds or fails.
            _tempInviteModel = null;

            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<AcceptInviteJoinRoomResp> packet = new RpcRespone<AcceptInviteJoinRoomResp>();
                packet.Deserialize(ref bytes);

                // Only rooms with game id 2 are opened.
                if (packet.Body == null || packet.Body.Room == null || packet.Body.Room.GameId != 2)
                    return;

                RoomModel roomData = new RoomModel();
                roomData.ToRoomModel(packet.Body.Room);
                // The room is always treated as RACE, whatever type it reported.
                roomData.RoomType = EnumRoomType.RACE;

                // Synchronously on the UI thread, this instance is cleared, top and left
                // navigation are selected, and the new RoomModel is sent as the workspace-switch
                // payload.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ClearUp();

                    Messenger.Default.Send("Games", "NavigationTopMsg");
                    Messenger.Default.Send("Hearthstone", "NavigationLeftMsg");
                    Messenger.Default.Send(roomData, "HsChangeWorkSpace");
                }));
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Accept Invite Join Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void DestroyRoomAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<DestroyRoomResp> packet = new RpcRespone<DestroyRoomResp>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                    return;

                // Dissolution notices are compared case-insensitively with the current room name.
                // On a match, a normal system message with the server's reason is posted.
                if (!string.Equals(packet.Body.RoomName, RoomName, StringComparison.OrdinalIgnoreCase))
                    return;

                Messenger.Default.Send(
                    new SysMessageReq("房间解散", string.Format("炉石传说：{0}", packet.Body.Reason), SysMessageType.NORMAL, null),
                    "SysMessageCenterMsg");

                // After clearing, the home workspace is selected, since the room no longer exists.
                ClearUp();
                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Disband Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void NotifyExitTeamAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<NotifyExitTeamResp> packet = new RpcRespone<NotifyExitTeamResp>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                    return;

                if (!string.Equals(packet.Body.RoomName, RoomName, StringComparison.OrdinalIgnoreCase))
                    return;

                // Seats are checked in the order blue, red, referee; a uid matching none changes
                // nothing. A cleared profile is replaced by an empty one on the next read, through
                // the lazy getters.
                if (packet.Body.ExitUid == BluePlayer.Uid)
                {
                    BluePlayer = null;
                    IsLeftVictoryCmdVisible = false;
                }
                else if (packet.Body.ExitUid == RedPlayer.Uid)
                {
                    RedPlayer = null;
                    IsRightVictoryCmdVisible = false;
                    // Only the red seat leaving re-enables exit here.
                    IsExitEnable = true;
                }
                else if (packet.Body.ExitUid == RefereeInfo.RefereeId)
                {
                    RefereeInfo = null;
                    HasReferee = false;
                    RefereeLiveVm.IsRewardVisible = false;
                    // When the referee leaves, the reward panel hides and a blank page unloads the
                    // live view.
                    RefereeLiveVm.WebUrl = "about:blank";
                }
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Someone Exit Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void PlayerReadiedAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<UserReadyResp> packet = new RpcRespone<UserReadyResp>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                    return;

                if (!string.Equals(packet.Body.RoomName, RoomName, StringComparison.OrdinalIgnoreCase))
                    return;

                // The blue seat is updated on a uid match, and the red seat in every other case.
                if (BluePlayer.Uid == packet.Body.Uid) BluePlayer.IsReady = packet.Body.Status;
                else RedPlayer.IsReady = packet.Body.Status;

                // Only the local player's own notice flips the ready caption. For example, status
                // true sets StrCancelReadyGame, so the next click cancels.
                if (_player.Uid == packet.Body.Uid)
                {
                    OptionsSettingVm.ReadyCmdText = packet.Body.Status ? StrCancelReadyGame : StrReadyGame;
                }
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Notify Someone Ready Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void RoomCreatedAction(byte[] bytes)
        {
            // Creation notices are taken only while the local player's GameType is Init or
            // CreateRoom.
            if (_player.GameType != EnumGameType.Init && _player.GameType != EnumGameType.CreateRoom)
                return;

            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<NotifyRoomCreatedResp> packet = new RpcRespone<NotifyRoomCreatedResp>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                    return;

                // Only NotifyType 1 starts a match here; other types are ignored.
                if (packet.Body.NotifyType != 1)
                    return;

                // The match id is stored before the dispatcher work, so SetResultBtnEanble(true)
                // inside it passes its empty-id guard. RefereeLiveVm gets the same id.
                _matchId = packet.Body.MatchId;
                RefereeLiveVm.MatchId = packet.Body.MatchId;

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            IsExitEnable = false;
                            // The room is locked like a successful begin, and the result buttons
                            // open at once, even while the countdown is still running.
                            SetResultBtnEanble(true);
                            OptionsSettingVm.IsOptionsEnable = false;
                            OptionsSettingVm.IsReadyCmdEnable = false;
                            OptionsSettingVm.BeginCmdText = StrBeginedGame;

                            try
                            {
                                SendSysMessageCmd.Execute("比赛开始！");

                                // Every user except the referee gets the game launched from the
                                // configured path. Any exception in this block, such as a bad
                                // path, plays the error sound, shows an explanation, is logged,
                                // and opens the game settings page.
                                if (_player.Uid != RefereeInfo.RefereeId)
                                {
                                    var settingModel = Config.Utils.UserSettingUtil.GetInstance().GetUserSetting();
                                    Process.Start(settingModel.HsGamePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                AppSounds.Error.Play();
                                MetroMessageBox.Show("提示", "启动游戏失败，请检测游戏路径是否设置正确。", MetroMessageBoxButton.OK,
                                    MetroMessageBoxDefaultButton.OK);
                                LogerHepler.Loger.ErrorFormat("(Hs)Process Game Exception. {0}", ex.Message);
                                Messenger.Default.Send(EnumSettingType.GameInfo, "OpenSettingView");
                            }
                        }));
            }
            else
            {
                // If the creation notice carries an error, the begin caption and button are
                // restored so the user can try again.
                OptionsSettingVm.BeginCmdText = StrBeginGame;
                OptionsSettingVm.IsBeginCmdEnable = true;

                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Notify Created Room Failed. {0}", packet.Body.ErrorMsg);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => { MetroMessageBox.Show("提示", packet.Body.ErrorMsg); }));
            }
        }

        private void HelperInvoke()
        {
        }

        private void BackToFlowInvoke()
        {
            // The return commands clear the room before switching, so the handlers tied to
            // RoomName stop acting on the old room.
            ClearUp();
            Messenger.Default.Send("匹配流程", "HsChangeWorkSpace");
        }

        private void BackToStartInvoke()
        {
            ClearUp();
            Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
        }

        private void StopGameInvoke()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The confirmation defaults to Cancel, and the stop request is sent only on OK.
                // StopGameResp leaves the room when the stop succeeds.
                MetroMessageBoxResult result = MetroMessageBox.Show("结束比赛", "点击确定将会放弃本局比赛，同时因为您的离开影响了其他玩家的游戏，为创造更公平的游戏环境，您将会受到平台的处罚，确定要放弃吗？", MetroMessageBoxButton.OKCancel, MetroMessageBoxDefaultButton.Cancel);

                if (result == MetroMessageBoxResult.OK)
                {
                    _playGameService.StopGameReq(_matchId, ex => { ExceptionAction(ex.Message); }, StopGameResp);
                }
            }));
        }

        private void CancelGameInvoke()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MetroMessageBoxResult result = MetroMessageBox.Show("取消比赛", "点击确定则申请取消比赛，对方同意后，比赛将会结束，消耗金币将被返还，对方不同意则比赛继续。", MetroMessageBoxButton.OKCancel, MetroMessageBoxDefaultButton.Cancel);

                if (result == MetroMessageBoxResult.OK)
                {
                    // On OK a cancel request with status 1 is sent. The opponent's answer arrives
                    // later through GameCancleAction.
                    _playGameService.CancelGameReq(_matchId, 1, ex => { ExceptionAction(ex.Message); }, CancelGameResp);
                }
            }));
        }

        private void SendChatMessageInvoke()
        {
            if (string.IsNullOrEmpty(MsgContent))
                return;

            // Empty text is not sent. Message type 3 is ordinary chat, and _sentContent keeps the
            // sent text for SendMessageResp.
            _sentContent = MsgContent;
            _playGameService.SendMessageReq(_matchId, 3, MsgContent, ex => { ExceptionAction(ex.Message); }, SendMessageResp);
        }

        private void SendSysMessageInvoke(string msg)
        {
            // Only the blue-seat client posts system lines (type 4), so an event handled by both
            // clients is posted once. Red and referee clients return without sending. The empty
            // check applies only inside this branch.
            if (_player.Uid == BluePlayer.Uid)
            {
                if (string.IsNullOrEmpty(msg))
                    return;

                _playGameService.SendMessageReq(_matchId, 4, msg, ex => { ExceptionAction(ex.Message); }, SendSysMessageResp);
            }
        }

        /// <summary>
        /// A local-only line in the system style. Nothing goes to the server, so only this client
        /// sees it; the personal reward summary is shown this way.
        /// </summary>
        private void SendInnerMessageInvoke(string content)
        {
            if (View == null || string.IsNullOrEmpty(content))
                return;

            MessageModel model = new MessageModel();
            model.RoleName = StrSysRole;
            model.From = string.Empty;
            model.Content = content;
            model.TextColor = Colors.Red;

            View.ShowMessage(model);
        }

        private void StopGameResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            // On success the room is cleared and the home workspace selected. On failure it is
            // only logged, with no dialog.
            if (header.Code == 200)
            {
                ClearUp();
                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)End Game Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// A successful cancel needs no action here. The outcome arrives through GameCancleAction;
        /// only failures are logged.
        /// </summary>
        private void CancelGameResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code != 200)
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Cancel Game Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// The client's own messages appear only after the server confirms them, labelled through
        /// CreateChatMsg with the local uid.
        /// </summary>
        private void SendMessageResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                MessageModel model = CreateChatMsg(_player.Uid, _sentContent);

                if (View == null)
                    return;

                View.ShowMessage(model);
                // The input box is cleared only if it still holds the sent text, so anything typed
                // while waiting is kept.
                if (MsgContent == _sentContent) MsgContent = string.Empty;
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Send Message Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Success needs no action. A system line is not echoed locally here; all clients receive
        /// it through RecvChatMsgAction.
        /// </summary>
        private void SendSysMessageResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code != 200)
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Send System Message Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        private void StartPlayTimer()
        {
            // Example: the base is 0001-01-01 00:00:00, so TotalTime reads "00:00:00"; after 3725
            // ticks it reads "01:02:05". HH wraps to 00 after 24 hours.
            _startTime = new DateTime(1, 1, 1, 0, 0, 0, 0);
            TotalTime = _startTime.ToString("HH:mm:ss");

            // An existing timer is kept and only the base reset, so calling this again restarts
            // the display without a second timer.
            if (_gameTimer == null)
            {
                _gameTimer = new System.Threading.Timer(GameTimerOnTick, null, 0, 1000);
            }
        }

        private void StopPlayTimer()
        {
            if (_gameTimer != null)
            {
                _gameTimer.Dispose();
                _gameTimer = null;
            }
        }

        /// <summary>
        /// Invoke runs the update synchronously on the UI thread, because the callback comes from a
        /// pool thread. Each tick adds one second to the base.
        /// </summary>
        private void GameTimerOnTick(object obj)
        {
            Application.Current.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        _startTime = _startTime.AddSeconds(1);
                        TotalTime = _startTime.ToString("HH:mm:ss");
                    }
                    )
                );
        }

        /// <summary>
        /// Resets DelayTime to DelayTotalTime. Like the play timer, an existing timer is reused
        /// rather than replaced.
        /// </summary>
        private void StartDelayTimer()
        {
            DelayTime = DelayTotalTime;

            if (_delayTimer == null)
            {
                _delayTimer = new System.Threading.Timer(DelayTimerOnTick, null, 0, 1000);
            }

            // The result buttons are disabled for the length of the countdown.
            SetResultBtnEanble(false);
        }

        /// <summary>
        /// Called once per second from a pool thread. Starting at 180, the 180th tick reaches zero;
        /// the buttons are then enabled, but only if a match id exists, and the timer is disposed.
        /// </summary>
        private void DelayTimerOnTick(object obj)
        {
            DelayTime -= 1;

            if (DelayTime == 0)
            {
                SetResultBtnEanble(true);
                StopDelayTimer();
            }
        }

        private void StopDelayTimer()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Dispose();
                _delayTimer = null;
            }
        }

        /// <summary>
        /// Maps a received chat by type. System and Referee keep the sender uid, so the seat
        /// decides label and colour. Alert is forced to uid -1, the system style. Game and any
        /// other type give null.
        /// </summary>
        private MessageModel ToRecvMessage(RecvMessage msg)
        {
            MessageModel model = null;

            switch ((EnumChatType)msg.MsgType)
            {
                case EnumChatType.System:
                    model = CreateChatMsg(msg.From, msg.Text);
                    break;
                case EnumChatType.Referee:
                    model = CreateChatMsg(msg.From, msg.Text);
                    break;
                case EnumChatType.Alert:
                    model = CreateChatMsg(-1, msg.Text);
                    break;
                case EnumChatType.Game:
                    break;
            }

            return model;
        }

        /// <summary>
        /// Matching order is blue, red, referee, then -1 for system. Colours: blue yellow, red deep
        /// sky blue, referee hot pink, system red.
        /// </summary>
        private MessageModel CreateChatMsg(long uid, string content)
        {
            if (uid == BluePlayer.Uid)
            {
                return new MessageModel()
                {
                    RoleName = StrBlueRole,
                    From = BluePlayer.PlayerName,
                    Content = content,
                    TextColor = Colors.Yellow
                };
            }
            if (uid == RedPlayer.Uid)
            {
                return new MessageModel()
                {
                    RoleName = StrRedRole,
                    From = RedPlayer.PlayerName,
                    Content = content,
                    TextColor = Colors.DeepSkyBlue
                };
            }
            if (RefereeInfo.RefereeId == uid)
            {
                return new MessageModel()
                {
                    RoleName = StrRefereeRole,
                    From = RefereeInfo.RefereeName,
                    Content = content,
                    TextColor = Colors.HotPink
                };
            }
            if (uid == -1)
            {
                return new MessageModel()
                {
                    RoleName = StrSysRole,
                    From = string.Empty,
                    Content = content,
                    TextColor = Colors.Red
                };
            }

            // A uid that matches no seat, no referee and not -1 gives null.
            return null;
        }

        private void SetResultBtnEanble(bool isEnable)
        {
            // Enabling is refused until a match id exists; disabling always applies. For example,
            // with an empty match id, SetResultBtnEanble(true) returns before touching anything,
            // IsRaceRoom included.
            if (isEnable && string.IsNullOrEmpty(_matchId))
                return;

            IsLeftVictoryCmdEanble = isEnable;
            IsRightVictoryCmdEnable = isEnable;
            IsResultCmdEnable = isEnable;
            // Every call that passes the guard also sets IsRaceRoom to the inverse of the options'
            // race flag.
            IsRaceRoom = !OptionsSettingVm.IsRaceRoom;
        }

        private void ShowGameResult(GameResultResp result)
        {
            if (string.IsNullOrEmpty(RoomName))
                return;

            // An invalid result means the two sides posted different outcomes. An error sound
            // plays, a system notice is posted, and the buttons reopen on the UI thread so both
            // can post again.
            if (!result.IsValid)
            {
                AppSounds.Error.Play();
                SendSysMessageCmd.Execute("比赛结果不一致，需要重新确认。");

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetResultBtnEanble(true);
                    MetroMessageBox.Show("比赛结果", "您和对手选择的比赛结果不一致，点击确定后将再次确认比赛结果。", MetroMessageBoxButton.OK,
                        MetroMessageBoxDefaultButton.OK);
                }));
            }
            else
            {
                try
                {
                    // Example: GameScore "2:1" gives BlueScore 2, RedScore 1 and CurrScore "2：1".
                    // A score without a colon gives two null strings, which Convert.ToInt32 turns
                    // into 0 and 0. Non-numeric parts throw and end in the error box in the catch
                    // block.
                    string[] gameScore = GetGameScore(result);
                    BlueScore = Convert.ToInt32(gameScore[0]);
                    RedScore = Convert.ToInt32(gameScore[1]);
                    OptionsSettingVm.CurrScore = string.Format("{0}：{1}", BlueScore, RedScore);
                    StatusDescription = GetStatusDescrption(result);

                    // GetGameDescription also opens the result buttons when the game is not over.
                    // For an ongoing game, StartDelayTimer below closes them again, so the net
                    // effect is a fresh 180-second wait.
                    SendSysMessageCmd.Execute(GetGameDescription(result));
                    SendInnerMessageCmd.Execute(GetResultDescription(result));

                    // At game over both timers stop, exit is allowed and the results are locked.
                    // The local status returns to id 0 and GameType Init, broadcast on
                    // "IMSelectedStatusMsg".
                    if (result.IsGameOver)
                    {
                        StopPlayTimer();
                        StopDelayTimer();
                        IsExitEnable = true;
                        SetResultBtnEanble(false);

                        _player.Status.Id = 0;
                        _player.GameType = EnumGameType.Init;
                        Messenger.Default.Send(_player.Status.Id, "IMSelectedStatusMsg");
                    }
                    else
                    {
                        // Otherwise the turn counter goes up by one before the countdown restarts.
                        OptionsSettingVm.TurnNumber += 1;
                        StartDelayTimer();
                    }
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                MetroMessageBox.Show("比赛结果", ex.Message, MetroMessageBoxButton.OK,
                                    MetroMessageBoxDefaultButton.OK);
                            }));
                }
            }
        }

        /// <summary>
        /// Returns the two halves of GameScore split on ":", or a two-element array of nulls when
        /// the text is empty or has no colon.
        /// </summary>
        private string[] GetGameScore(GameResultResp result)
        {
            string gameScore = result.GameScore;

            if (!string.IsNullOrEmpty(gameScore) && gameScore.Contains(":"))
                return gameScore.Split(':');

            return new string[2];
        }

        /// <summary>
        /// Only a finished game gives a final text, checked in the order tie, winner, loser. A
        /// finished game in which the local player is neither winner nor loser, such as for the
        /// referee, still reads StrPlaying.
        /// </summary>
        private string GetStatusDescrption(GameResultResp result)
        {
            if (result.IsGameOver)
            {
                if (result.IsTied)
                {
                    return StrDraw;
                }

                if (_player.Uid == result.Winner)
                {
                    return StrVictory;
                }

                if (_player.Uid == result.Loser)
                {
                    return StrDefeat;
                }
            }

            return StrPlaying;
        }

        private string GetGameDescription(GameResultResp result)
        {
            // The game number is CurrBoCount in race rooms and TurnNumber otherwise.
            int boCount = OptionsSettingVm.IsRaceRoom ? OptionsSettingVm.CurrBoCount : OptionsSettingVm.TurnNumber;
            string gameDescrption;

            if (!result.IsGameOver)
            {
                SetResultBtnEanble(true);
                gameDescrption = string.Format("第{0}场次比赛已经结束，请主场玩家再次在炉石战网中邀请客场玩家进入标准模式，开始下一轮比赛。", boCount);
            }
            else
            {
                // A winner equal to the loser is reported as a draw, and the text returns early.
                if (result.Winner == result.Loser)
                {
                    gameDescrption = string.Format("第{0}场次比赛已经结束, 本次比赛为平局。", boCount);
                    return gameDescrption;
                }

                // The winner is named as blue when blue's uid matches, and as red in every other
                // case.
                string name = _bluePlayer.Uid == result.Winner ? _bluePlayer.PlayerName : _redPlayer.PlayerName;
                gameDescrption = string.Format("第{0}场次比赛已经结束, 本次比赛已经结束，胜利的玩家为：{1}。", boCount, name);
            }

            return gameDescrption;
        }

        /// <summary>
        /// Builds the personal reward line only at game over and only when result.Uid is the local
        /// player. Otherwise it returns an empty string, which SendInnerMessageInvoke ignores.
        /// </summary>
        private string GetResultDescription(GameResultResp result)
        {
            string desc = string.Empty;
            string prefix = "+";

            // Gold gets a "+" prefix unless the local player is the loser. For example, Gold 30
            // for a winner prints "+30", while for the loser the value is printed with its own
            // sign.
            if (_player.Uid == result.Loser)
                prefix = string.Empty;

            if (result.IsGameOver && _player.Uid == result.Uid)
                desc = string.Format("经验：+{0}、金币：{1}{2}、积分：+{3}。", result.ExperienceValue, prefix, result.Gold, result.GamePoint);

            return desc;
        }

        private void CopyBindingNameInvoke(string str)
        {
            try
            {
                // Clipboard failures are swallowed, so a failed copy leaves the screen unchanged.
                Clipboard.SetText(str);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 收到打赏消息
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRewardGiftMessageInvoke(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                RpcRespone<RewardMsgReq> packet = new RpcRespone<RewardMsgReq>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null)
                    return;

                // Only type 2 is handled. The giver's gold total updates whichever seat matches
                // OperationUid, and a line naming giver, receiver, gift and count is posted as a
                // system message.
                if (packet.Body.Type == 2)
                {
                    if (BluePlayer.Uid == packet.Body.OperationUid)
                    {
                        BlueMoney = packet.Body.OneselfCountGold;
                    }
                    else if (RedPlayer.Uid == packet.Body.OperationUid)
                    {
                        RedMoney = packet.Body.OneselfCountGold;
                    }

                    string msg = packet.Body.OperationName + "打赏了" + packet.Body.UserName + "," + packet.Body.GiftName + "*" + packet.Body.GiftNumber;
                    SendSysMessageCmd.Execute(msg);
                }
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                LogerHepler.Loger.ErrorFormat("(Hs)Reward Gift Message Error. {0}", packet.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Error callback for every service request in this class. Transport exceptions are only
        /// logged, with nothing shown to the user.
        /// </summary>
        private void ExceptionAction(string msg)
        {
            LogerHepler.Loger.ErrorFormat("(Hs)Exception. {0}", msg);
        }
    }
}
