/*
 * Backs the room options panel of a game room: the bet and best-of selections, the ready and begin
 * buttons, and the score and round display. When the user changes SelBetGold or SelBlackOps, the
 * change goes to the server through IOptionsSettingService, and SetOptionsAction checks the reply.
 * Changes announced by the server arrive as "BetInfoChangeMsg" bytes and are applied in
 * OptionsChangedResp. Refresh(RoomModel) and OptionsChangedResp both raise _isSyncingOptions while
 * they write the selections, so those writes are not sent back. Ready and begin clicks go out as
 * "HsExecuteCmdMsg" messages, and Release drops the messenger registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Services;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Infrastructure.Messaging;

namespace FenneNia.Hearthstone.ViewModels
{
    class OptionsSettingViewModel : BindableBase, IWorkSpace
    {
        private const string StrReadyGame = "准备";
        private const string StrCancelReadyGame = "取消准备";
        private const string StrBeginGame = "开始";
        private const string StrBeginedGame = "已开始";
        private const string StrScore = "0：0";
        #region Field
        private int _selBetGold;
        private string _beginCmdText = StrBeginGame;
        private int _currBoCount;
        private string _readyCmdText = StrReadyGame;
        private int _turnNumber;
        private bool _isOptionsEnable;
        private bool _isInviteCmdVisible;
        private bool _isReadyCmdVisible;
        private bool _isReadyCmdEnable;
        private bool _isBeginCmdVisible;
        private bool _isBeginCmdEnable;
        private bool _isRaceRoom;
        private string _currScore;
        private string _gameType;
        private string _selBlackOps;
        private string _raceName;
        private string _raceStage;
        private bool _isOptionVisible = true;
        /// <summary>
        /// True while room or server values are being written into the selections. The SelBetGold
        /// and SelBlackOps setters check it so that such writes update the UI without sending a
        /// set-options request.
        /// </summary>
        private bool _isSyncingOptions;
        private List<int> _betGoldList;
        private List<string> _blackOpsList;
        private readonly IOptionsSettingService _optionsSettingService;
        #endregion
        #region Ctor
        /// <summary>
        /// Reading BetGoldList[0] and BlackOpsList[0] creates the lazy lists, so the selections
        /// start at 1000 and "BO1". The "BetInfoChangeMsg" registration keeps this instance
        /// receiving server option changes until Release.
        /// </summary>
        public OptionsSettingViewModel()
        {
            _optionsSettingService = new OptionsSettingService();
            _selBetGold = BetGoldList[0];
            _selBlackOps = BlackOpsList[0];
            InviteJoinCmd = new RelayCommand(InviteJoinInvoke);
            BeginGameCmd = new RelayCommand<string>(BeginGameInvoke);
            ReadyGameCmd = new RelayCommand<string>(ReadyGameInvoke);
            Messenger.Default.Register<byte[]>(this, "BetInfoChangeMsg", OptionsChangedResp);
        }
        #endregion
        #region Property
        #region Public
        public IOptionsSettingView View { get; set; }
        public ICommand InviteJoinCmd { get; set; }
        public ICommand ReadyGameCmd { get; set; }
        public ICommand BeginGameCmd { get; set; }
        #endregion
        #region IWorkSpace
        /// <summary>
        /// Returns null, so this workspace has no display name.
        /// </summary>
        public string Name
        {
            get
            {
                return null;
            }
        }
        public bool IsOptionVisible
        {
            get { return _isOptionVisible; }
            set { SetProperty(ref _isOptionVisible, value); }
        }
        #endregion
        #region UI
        public bool IsOptionsEnable
        {
            get { return _isOptionsEnable; }
            set { SetProperty(ref _isOptionsEnable, value); }
        }
        public bool IsInviteCmdVisible
        {
            get { return _isInviteCmdVisible; }
            set { SetProperty(ref _isInviteCmdVisible, value); }
        }
        public bool IsReadyCmdVisible
        {
            get { return _isReadyCmdVisible; }
            set { SetProperty(ref _isReadyCmdVisible, value); }
        }
        public bool IsReadyCmdEnable
        {
            get { return _isReadyCmdEnable; }
            set { SetProperty(ref _isReadyCmdEnable, value); }
        }
        public bool IsBeginCmdVisible
        {
            get { return _isBeginCmdVisible; }
            set { SetProperty(ref _isBeginCmdVisible, value); }
        }
        public bool IsBeginCmdEnable
        {
            get { return _isBeginCmdEnable; }
            set { SetProperty(ref _isBeginCmdEnable, value); }
        }
        public bool IsRaceRoom
        {
            get { return _isRaceRoom; }
            set { SetProperty(ref _isRaceRoom, value); }
        }
        public string RaceName
        {
            get { return _raceName; }
            set { SetProperty(ref _raceName, value); }
        }
        public string RaceStage
        {
            get { return _raceStage; }
            set { SetProperty(ref _raceStage, value); }
        }
        public string CurrScore
        {
            get { return _currScore; }
            set
            {
                // A null or empty score falls back to the "0：0" default. The change notification
                // is raised on every set, even when the value is the same.
                _currScore = string.IsNullOrEmpty(value) ? StrScore : value;
                OnPropertyChanged(() => CurrScore);
            }
        }
        public string GameType
        {
            get { return _gameType; }
            set { SetProperty(ref _gameType, value); }
        }
        public int CurrBoCount
        {
            get { return _currBoCount; }
            set { SetProperty(ref _currBoCount, value); }
        }
        public int TurnNumber
        {
            get { return _turnNumber; }
            set { SetProperty(ref _turnNumber, value); }
        }

        /// <summary>
        /// 奖金
        /// </summary>
        public int SelBetGold
        {
            get { return _selBetGold; }
            set
            {
                // The request is sent before the field is stored. It carries the new bet with the
                // stored best-of value converted by BlackOpsSplit, e.g. 5000 with "BO3" sends 5000
                // and 3. Nothing is sent unless IsOptionsEnable is true and no sync is running.
                // The local value is kept whatever the server answers.
                if (IsOptionsEnable && !_isSyncingOptions)
                    _optionsSettingService.SetOptionsReq(0, value, BlackOpsSplit(_selBlackOps), ex => ExceptionAction(ex.Message), SetOptionsAction);
                SetProperty(ref _selBetGold, value);
            }
        }
        /// <summary>
        /// 决胜局
        /// </summary>
        public string SelBlackOps
        {
            get { return _selBlackOps; }
            set
            {
                // Mirror of SelBetGold: the stored bet goes out with the new best-of count, so
                // choosing "BO3" while the bet is 1000 sends 1000 and 3.
                if (IsOptionsEnable && !_isSyncingOptions)
                    _optionsSettingService.SetOptionsReq(0, _selBetGold, BlackOpsSplit(value), ex => ExceptionAction(ex.Message), SetOptionsAction);
                SetProperty(ref _selBlackOps, value);
            }
        }
        /// <summary>
        /// Write-only bridge from a count to a list entry: 3 becomes "BO3" and selects it. A count
        /// with no matching entry, such as 5, gives null, and that null is still assigned to
        /// SelBlackOps.
        /// </summary>
        public int BlackOps
        {
            set
            {
                var item = string.Format("BO{0}", value);
                SelBlackOps = BlackOpsList.FirstOrDefault(o => o == item);
            }
        }
        public List<int> BetGoldList
        {
            get { return _betGoldList ?? (_betGoldList = new List<int>() { 1000, 5000, 10000 }); }
        }
        public List<string> BlackOpsList
        {
            get { return _blackOpsList ?? (_blackOpsList = new List<string>() { "BO1", "BO3" }); }
        }

        public string ReadyCmdText
        {
            get { return _readyCmdText; }
            set { SetProperty(ref _readyCmdText, value); }
        }
        public string BeginCmdText
        {
            get { return _beginCmdText; }
            set { SetProperty(ref _beginCmdText, value); }
        }
        #endregion
        #endregion

        #region Method
        #region Public
        public void Refresh()
        {
        }
        /// <summary>
        /// An owner uid of -1 marks a race room. BlackOps is applied before SelBetGold, both under
        /// the sync guard. The finally block clears the guard even if a setter throws, so later
        /// user edits are still sent. CurrBoCount is reset to 1 and then overwritten with the
        /// room's value.
        /// </summary>
        public void Refresh(RoomModel roomModel)
        {
            TurnNumber = 1;
            CurrBoCount = 1;
            IsRaceRoom = roomModel.OwnerUid == -1;
            RaceName = roomModel.RaceName;
            RaceStage = roomModel.Stage;
            GameType = roomModel.MatchMode;
            _isSyncingOptions = true;
            try
            {
                BlackOps = roomModel.BlackOps;
                SelBetGold = roomModel.BetGold;
            }
            finally
            {
                _isSyncingOptions = false;
            }
            CurrScore = roomModel.TeamScore;
            CurrBoCount = roomModel.CurrentBoCount;
        }
        /// <summary>
        /// Resets the round, score and button captions. Selections and visibility flags are left
        /// unchanged.
        /// </summary>
        public void ClearUp()
        {
            TurnNumber = 1;
            CurrBoCount = 1;
            CurrScore = StrScore;
            ReadyCmdText = StrReadyGame;
            BeginCmdText = StrBeginGame;
        }
        /// <summary>
        /// Without this call the instance keeps receiving "BetInfoChangeMsg".
        /// </summary>
        public void Release()
        {
            Messenger.Default.Unregister(this);
        }
        #endregion

        #region Private
        private void InviteJoinInvoke()
        {
            if (View == null)
                return;
            View.ShowInviteView();
        }
        /// <summary>
        /// The command parameter from the view is forwarded as it is. The receiver of
        /// "HsExecuteCmdMsg" decides what the text means.
        /// </summary>
        private void BeginGameInvoke(string cmdText)
        {
                Messenger.Default.Send(cmdText, "HsExecuteCmdMsg");
        }
        /// <summary>
        /// Uses the same message key as BeginGameInvoke, so the receiver can tell ready from begin
        /// only by the text passed in.
        /// </summary>
        private void ReadyGameInvoke(String cmdText)
        {
                Messenger.Default.Send(cmdText, "HsExecuteCmdMsg");
        }
        /// <summary>
        /// The header is read from a fixed slice of the buffer. Any code other than 200 makes the
        /// rest read as an RpcError and logged. Success needs no action because the new value is
        /// already stored locally.
        /// </summary>
        private void SetOptionsAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code != 200)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Set BetGold Failed. {0}", packet.Body.ErrorMsg);
            }
        }
        /// <summary>
        /// Error replies and replies without a body are logged or dropped. Because the selections
        /// are bound properties, they are written on the UI dispatcher, and under the sync guard so
        /// they are not echoed to the server.
        /// </summary>
        private void OptionsChangedResp(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code != 200)
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Options Changed Failed. {0}", error.Body.ErrorMsg);
                return;
            }
            var packet = new RpcRespone<RoomOptionsChangeResp>();
            packet.Deserialize(ref bytes);
            if (packet.Body == null)
                return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                _isSyncingOptions = true;
                try
                {
                    // A bet missing from BetGoldList gives FirstOrDefault's default of 0, so a
                    // pushed 2000 sets SelBetGold to 0.
                    SelBetGold = BetGoldList.FirstOrDefault(p => p == packet.Body.NewBetGold);
                    BlackOps = packet.Body.BotCount;
                }
                finally
                {
                    _isSyncingOptions = false;
                }
            });
        }
        private void ExceptionAction(string msg)
        {
            Loger.ErrorFormat("(Hs)Some Exception. {0}", msg);
        }
        /// <summary>
        /// Reads only the last character: "BO3" gives 3, and "bo1" gives 1 because the prefix check
        /// ignores case. Null, empty, a string without the prefix, or a non-digit last character
        /// all give 0.
        /// </summary>
        private int BlackOpsSplit(string str)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                    return 0;
                return str.StartsWith("BO", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(str.Substring(str.Length - 1, 1)) : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion
        #endregion
    }
}
