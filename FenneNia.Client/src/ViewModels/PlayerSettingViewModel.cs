/*
 * Backs the player settings dialog. It edits the resize mode, invite, voice and greeting switches,
 * and the LOL and Hearthstone install paths. On construction it loads the stored settings and the
 * player's referee info, and keeps a second "History" copy of each value, so callers can detect
 * edits with IsUserChanged and validate paths with CheckGameFilePath. Callers persist the edits
 * with SaveUserSettingOnLocal, which writes the local file after a confirmation prompt, and
 * SaveUserSettingOnServer, which sends only the values that differ from the History copy. Server
 * replies come back through byte-array callbacks that only log failures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Client.Interfaces;
using FenneNia.Client.Models;
using FenneNia.Client.Properties;
using FenneNia.Client.Services;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;

namespace FenneNia.Client.ViewModels
{
    public class PlayerSettingViewModel : BindableBase, ICloseable
    {
        private readonly IRefereeService _refereeService;
        private readonly IPlayerSettingService _playerSettingService;

        private BasicModel _selectedModel;
        private BasicModel _historyModel;

        private bool _isOpenInvite;
        private bool _historyInvite;
        private bool _isOpenVoice;
        private bool _historyVoice;
        private bool _isOpenGreeting;
        private bool _historyGreeting;
        private EnumRefereeType _tvType;
        private string _tvUrl;
        private string _historyTvUrl;

        private readonly PlayerModel _player;
        private ObservableCollection<BasicModel> _resizeModes;
        private List<GameSettingViewModel> _historyGameSettingsList;
        private ObservableCollection<GameSettingViewModel> _gameSettingsList;
         
        /// <summary>
        /// Services are created directly rather than injected. LoadUsersConfig runs before the
        /// commands exist, so it must not rely on them.
        /// </summary>
        public PlayerSettingViewModel(PlayerModel player)
        {
            _player = player;
            _refereeService = new RefereeService();
            _playerSettingService = new PlayerSettingService();

            LoadUsersConfig();

            ReSetSettingCmd = new RelayCommand(ReSetSettingInvoke);
            SettingCompleteCmd = new RelayCommand(SettingCompleteInvoke);
        }

        public event EventHandler<EventArgs> RequestClose;

        /// <summary>
        /// True only for players of type Referee; the view uses it to show the stream URL and type
        /// inputs.
        /// </summary>
        public bool IsShowUrlItem
        {
            get { return _player.Type == EnumPlayerType.Referee; }
        }

        public ObservableCollection<BasicModel> ResizeModes
        {
            get
            {
                // The list index equals ModelId, so the stored ResizeMode integer is used directly
                // as an index into this list.
                return _resizeModes ?? (_resizeModes = new ObservableCollection<BasicModel>
                {
                    new BasicModel { ModelId = 0, ModelName = "平台最小化"},
                    new BasicModel { ModelId = 1, ModelName = "保持平台开启"},
                });
            }
        }

        /// <summary>
        /// Snapshot of the paths as loaded. It is compared position by position with
        /// GameSettingsList, so both must keep the same order: LOL first, then Hearthstone.
        /// </summary>
        public List<GameSettingViewModel> HistoryGameSettingsList
        {
            get { return _historyGameSettingsList ?? (_historyGameSettingsList = new List<GameSettingViewModel>()); }
        }

        public ObservableCollection<GameSettingViewModel> GameSettingsList
        {
            get { return _gameSettingsList ?? (_gameSettingsList = new ObservableCollection<GameSettingViewModel>()); }
        }

        public BasicModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                // The Equals check compares references unless BasicModel overrides Equals. Both
                // values come from the single ResizeModes list, so the same choice yields the same
                // instance.
                if (!Equals(_selectedModel, value))
                {
                    SetProperty(ref _selectedModel, value);
                }
            }
        }
        public BasicModel HistoryModel
        {
            get { return _historyModel; }
            set
            {
                if (!Equals(_historyModel, value))
                {
                    SetProperty(ref _historyModel, value);
                }
            }
        }

        public bool IsOpenInvite
        {
            get { return _isOpenInvite; }
            set { SetProperty(ref _isOpenInvite, value); }
        }
        
        public bool HistoryInvite
        {
            get { return _historyInvite; }
            set { SetProperty(ref _historyInvite, value); }
        }
        
        public bool IsOpenVoice
        {
            get { return _isOpenVoice; }
            set { SetProperty(ref _isOpenVoice, value); }
        }
        
        public bool HistoryVoice
        {
            get { return _historyVoice; }
            set { SetProperty(ref _historyVoice, value); }
        }
        
        public bool IsOpenGreeting
        {
            get { return _isOpenGreeting; }
            set { SetProperty(ref _isOpenGreeting, value); }
        }

        public bool HistoryGreeting
        {
            get { return _historyGreeting; }
            set { SetProperty(ref _historyGreeting, value); }
        }

        public EnumRefereeType TvType
        {
            get { return _tvType; }
            set
            {
                // Unlike the other setters, this raises the change notification on every
                // assignment, even when the value is unchanged.
                _tvType = value;
                OnPropertyChanged(() => TvType);
            }
        }

        /// <summary>
        /// Plain auto-property with no notification; it is only read when comparing against TvType.
        /// </summary>
        public EnumRefereeType HistoryTvType { get; set; }

        public string TvUrl
        {
            get { return _tvUrl; }
            set { SetProperty(ref _tvUrl, value); }
        }

        public string HistoryTvUrl
        {
            get { return _historyTvUrl; }
            set { SetProperty(ref _historyTvUrl, value); }
        }

        public string Version
        {
            get
            {
                return String.Format("V{0}", AssemblyInfoUtil.Version);
            }
        }

        public ICommand ReSetSettingCmd { get; private set; }

        public ICommand SettingCompleteCmd { get; private set; }

        /// <summary>
        /// Loaded from the stored settings and written back unchanged by SaveUserSettingOnLocal;
        /// nothing in this class modifies it.
        /// </summary>
        private bool copyLOLFile;
        public bool CheckGameFilePath()
        {
            var isValid = true;
            // Despite its name, isLocationSame is true when at least one path differs from its
            // loaded value. Unchanged paths are therefore never re-validated.
            var isLocationSame = HistoryGameSettingsList.Where((t, i) => t.GamePath != GameSettingsList[i].GamePath).Any();
            if (isLocationSame)
            {
                for (var i = 0; i < GameSettingsList.Count; i++)
                {
                    var gSettingsModel = GameSettingsList[i];
                    // Blank or whitespace-only paths are skipped, so paths cleared by a reset
                    // always pass.
                    if (gSettingsModel.GameEngName == "LOL" && !string.IsNullOrWhiteSpace(gSettingsModel.GamePath))
                    {
                        // IndexOf <= 0 rejects a missing substring (-1) and also one found at
                        // position 0. For example, "D:\\Games\\TCLS\\Client.exe" passes, while
                        // "TCLS\\Client.exe" fails because "TCLS\\" sits at index 0.
                        if (gSettingsModel.GamePath.IndexOf("TCLS\\", StringComparison.Ordinal) <= 0
                            || gSettingsModel.GamePath.IndexOf("Client.exe", StringComparison.Ordinal) <= 0)
                        {
                            MetroMessageBox.Show("提示", "请您重新选择正确的英雄联盟游戏路径");
                            // The loop keeps going after a failure, so each invalid game gets its
                            // own message box.
                            isValid = false;
                        }
                    }
                    else if (gSettingsModel.GameEngName == "Hearthstone" && !string.IsNullOrWhiteSpace(gSettingsModel.GamePath))
                    {
                        if (gSettingsModel.GamePath.IndexOf("Battle.net\\", StringComparison.Ordinal) <= 0
                            || gSettingsModel.GamePath.IndexOf("Battle.net.exe", StringComparison.Ordinal) <= 0)
                        {
                            MetroMessageBox.Show("提示", "请您重新选择正确的炉石传说游戏路径");
                            isValid = false;
                        }
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// 判断用户是否修改用户设置
        /// </summary>
        /// <returns></returns>
        public bool IsUserChanged()
        {
            // Only the resize mode, invite, voice and game paths are compared; the greeting switch
            // and referee stream settings are not. HistoryModel is assigned when the settings are
            // loaded.
            if (SelectedModel.ModelId != HistoryModel.ModelId)
            {
                return true;
            }

            if (IsOpenInvite != HistoryInvite)
            {
                return true;
            }

            if (IsOpenVoice != HistoryVoice)
            {
                return true;
            }

            // Returns true only when both lists have the same length and at least one path differs
            // at the same index.
            return HistoryGameSettingsList.Count == GameSettingsList.Count && HistoryGameSettingsList.Where((t, i) => t.GamePath != GameSettingsList[i].GamePath).Any();
        }

        /// <summary>
        /// 保存用户设置到本地
        /// </summary>
        public void SaveUserSettingOnLocal()
        {
            var result = MetroMessageBox.Show("提示", "您确定要保存修改吗？", MetroMessageBoxButton.YesNo);
            if (result != MetroMessageBoxResult.Yes)
            {
                return;
            }

            // Expects the two entries LoadUsersConfig adds, LOL at index 0 and Hearthstone at
            // index 1.
            var us = new UserSettingModel
            {
                LOLGamePath = GameSettingsList[0].GamePath,
                HsGamePath = GameSettingsList[1].GamePath,
                CopyFileLOL = copyLOLFile,
                ResizeMode = SelectedModel.ModelId,
                InviteFriend = IsOpenInvite,
                OpenVoice = IsOpenVoice
            };
            UserSettingUtil.GetInstance().SaveUserSetting(us);
        }

        /// <summary>
        /// 保存用户设置到服务器
        /// </summary>
        public void SaveUserSettingOnServer()
        {
            var changed = false;
            if (TvType != HistoryTvType)
            {
                // The shared PlayerModel is updated before the request is sent, so the rest of the
                // client sees the new type straight away, even if the server later rejects it.
                _player.RefereeInfo.Type = TvType;
                changed = true;
                Messenger.Default.Send(TvType, "RfShowOrHideModule");
            }

            // An empty URL is never treated as a change, so clearing the field does not alter the
            // stored URL.
            if (!string.IsNullOrEmpty(TvUrl) && !string.Equals(TvUrl, HistoryTvUrl))
            {
                _player.RefereeInfo.Url = TvUrl;
                changed = true;
            }

            if (changed)
            {
                // A single request carries both the current URL and the current type, even when
                // only one of them changed.
                _refereeService.SetRefereeConfigReq(TvUrl, TvType, ex => OnExceptionAction(ex.Message), OnSetSettingAction);

                Messenger.Default.Send("Referees", "NavigationTopMsg");
            }

            if (IsOpenInvite != HistoryInvite)
            {
                // The flag is sent to the server as 1 for open and 0 for closed.
                _playerSettingService.IsAcceptPlayerInvite(_player.Uid, IsOpenInvite ? 1 : 0, ex => OnExceptionAction(ex.Message), IsAcceptPlayerInviteAction);
            }

            if (IsOpenGreeting != HistoryGreeting)
            {
                // ReceptionStatus is updated on the player before the server call, and that same
                // field is then sent as the value.
                _player.ReceptionStatus = IsOpenGreeting ? 1 : 0;
                _playerSettingService.IsAcceptReception(_player.ReceptionStatus, ex => OnExceptionAction(ex.Message), IsAcceptReceptionAction);
            }
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        private void LoadUsersConfig()
        {
            // Without stored settings (a first run) the dialog starts from an empty setting, so
            // its lists are filled and its first save writes the file.
            var us = UserSettingUtil.GetInstance().GetUserSetting() ?? new UserSettingModel();
            if (us == null)
            {
                return;
            }
            copyLOLFile = us.CopyFileLOL;
            // 0 平台最小化  1 保持平台开启
            SelectedModel = ResizeModes[us.ResizeMode];
            HistoryModel = ResizeModes[us.ResizeMode];
            IsOpenInvite = us.InviteFriend;
            HistoryInvite = us.InviteFriend;
            IsOpenVoice = us.OpenVoice;
            HistoryVoice = us.OpenVoice;
            // The greeting switch comes from the player's ReceptionStatus rather than from the
            // local file; only the value 1 counts as open.
            IsOpenGreeting = _player.ReceptionStatus == 1;
            HistoryGreeting = _player.ReceptionStatus == 1;

            GameSettingsList.Add(new GameSettingViewModel
            {
                GameIco = "pack://application:,,,/FenneNia.Resources;Component/Images/LOL/logo_lol.png",
                GameName = "英雄联盟",
                GameEngName = "LOL",
                GamePath = us.LOLGamePath
            });
            GameSettingsList.Add(new GameSettingViewModel
            {
                GameIco = "pack://application:,,,/FenneNia.Resources;Component/Images/Hearthstone/logo.png",
                GameName = "炉石传说",
                GameEngName = "Hearthstone",
                GamePath = us.HsGamePath,
            });

            // The history entries carry no icon because they are used only for path comparison.
            HistoryGameSettingsList.Add(new GameSettingViewModel { GameIco = "", GameName = "英雄联盟", GameEngName = "LOL", GamePath = us.LOLGamePath });
            HistoryGameSettingsList.Add(new GameSettingViewModel { GameIco = "", GameName = "炉石传说", GameEngName = "Hearthstone", GamePath = us.HsGamePath, });

            // Requires _player.RefereeInfo to be non-null, including for players who are not
            // referees.
            TvType = _player.RefereeInfo.Type;
            HistoryTvType = _player.RefereeInfo.Type;
            TvUrl = _player.RefereeInfo.Url;
            HistoryTvUrl = _player.RefereeInfo.Url;
        }

        /// <summary>
        /// 重设设置
        /// </summary>
        private void ReSetSettingInvoke()
        {
            // Restores the defaults in place, but leaves the History values, the referee type and
            // the URL untouched. For example, after a reset, a saved path
            // "D:\\LOL\\TCLS\\Client.exe" becomes "", so IsUserChanged reports a change while
            // CheckGameFilePath skips the empty path.
            SelectedModel = ResizeModes[1];
            IsOpenInvite = true;
            IsOpenVoice = true;
            IsOpenGreeting = true;
            foreach (var gameSettingViewModel in GameSettingsList)
            {
                gameSettingViewModel.GamePath = "";
            }
        }

        /// <summary>
        /// 完成设置
        /// </summary>
        private void SettingCompleteInvoke()
        {
            if (RequestClose != null)
            {
                // Raises RequestClose synchronously on the UI dispatcher, so the command can close
                // the owning view even when invoked from another thread. Nothing is saved here.
                Application.Current.Dispatcher.Invoke(()=> RequestClose(this, EventArgs.Empty));
            }
        }
        /// <summary>
        /// 设置音视频参数回复
        /// </summary>
        /// <param name="bytes"></param>
        private void OnSetSettingAction(byte[] bytes)
        {
            // Only a header slice is deserialized first. Any code other than 200 is treated as
            // failure, and only then is the whole buffer parsed as an RpcError, whose message is
            // logged.
            var bufResHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var resHeader = new RespHeader();
            resHeader.Deserialize(ref bufResHeader);
            if (resHeader.Code != 200)
            {
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Setting)Set URL Failed. {0}", resp.Body.ErrorMsg);
            }
        }
        
        /// <summary>
        /// Uses the same reply handling as OnSetSettingAction, logging invite-setting failures.
        /// </summary>
        private void IsAcceptPlayerInviteAction(byte[] bytes)
        {
            var bufResHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var resHeader = new RespHeader();
            resHeader.Deserialize(ref bufResHeader);
            if (resHeader.Code != 200)
            {
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Setting)Set Player Invite Game Failed. {0}", resp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Uses the same reply handling as OnSetSettingAction, logging greeting-setting failures.
        /// </summary>
        private void IsAcceptReceptionAction(byte[] bytes)
        {
            var bufResHeader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var resHeader = new RespHeader();
            resHeader.Deserialize(ref bufResHeader);
            if (resHeader.Code != 200)
            {
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Setting)Set Is Accept Reception Failed. {0}", resp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Shared failure callback for all three server requests; it only logs the exception
        /// message.
        /// </summary>
        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Setting)Set Model Exception. {0}", message);
        }
    }
}
