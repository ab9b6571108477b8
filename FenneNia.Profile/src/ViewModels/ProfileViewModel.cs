/*
 * Backs the profile page by finding which player to show (the typed name, or the signed-in player
 * when none is typed), asking RecordService for that player's games, record types and matches, and
 * then asking for the records of the selected match. Property setters drive the flow as a chain.
 * SearchUserAction fills the lookups and the match list, then sets CurrentGameId and
 * CurrentRecordType. Once both are non-empty, ScreeningRaceInfo filters the matches and picks the
 * first one as CurrentDetailed, and a non-null CurrentDetailed requests records whose reply fills
 * the record list, honour figures and visibility flags. Each service reply is parsed header first
 * and branched on its code, and bound state is changed through the application Dispatcher.
 * ClearAll resets this state, and the avatar command opens a modal dialog only on the viewer's own
 * profile.
 */
using System.Windows;
using FenneNia.Infrastructure.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FenneNia.Domain.Common;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Profile;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Profile.Common;
using FenneNia.Profile.Models;
using FenneNia.Profile.Services;
using FenneNia.Resources;
using FenneNia.Profile.Views;
using FenneNia.UI.Controls;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Profile.ViewModels
{
    /// <summary>
    /// ViewModel for ProfileViewModel
    /// </summary>
    public class ProfileViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// Game name compared in IsVisibilityRecord with the ToString of the GameInfoModel for
        /// CurrentGameId to set IsHearthstones.
        /// </summary>
        private const string Hearthstone = "炉石传说";

        #region Commands:

        /// <summary>
        /// Runs SearchUserInfo, which clears the whole page before querying so results from an
        /// earlier player never mix with the new ones.
        /// </summary>
        public ICommand SearchUserInfoCmd { get; private set; }
        /// <summary>
        /// Runs ChangePlayerAvatarInvoke; ProfileView also executes it directly when the avatar is
        /// clicked.
        /// </summary>
        public ICommand ChangePlayerAvatarCmd { get; set; }

        #endregion;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProfileViewModel()
        {
            SearchUserInfoCmd = new RelayCommand(SearchUserInfo);
            ChangePlayerAvatarCmd = new RelayCommand(ChangePlayerAvatarInvoke);
            _recordServiceObj = new RecordService();
        }

        /// <summary>
        /// Fixed title text returned for this workspace.
        /// </summary>
        public string Name
        {
            get { return "个人主页"; }
        }

       #region public member

        private Dictionary<string, GameInfoModel> _dicGameInfo;
        public Dictionary<string, GameInfoModel> DicGameInfo
        {
            // Created lazily so bindings and ClearAll can read or clear it before the first
            // search; a null assigned through the setter becomes a new empty dictionary on the
            // next read.
            get { return _dicGameInfo ?? (_dicGameInfo = new Dictionary<string, GameInfoModel>()); }
            set
            {
                _dicGameInfo = value; 
                OnPropertyChanged("DicGameInfo");
            }
        }
        private Dictionary<string, string> _dicRecordType;
        public Dictionary<string, string> DicRecordType
        {
            get { return _dicRecordType ?? (_dicRecordType = new Dictionary<string, string>()); }
            set
            {
                _dicRecordType = value;
                OnPropertyChanged("DicRecordType");
            }
        }
        #endregion
        
        // current record view 
        #region current record view
        private string _currentGameId;
        public string CurrentGameId
        {
            get { return _currentGameId; }
            set
            {
                _currentGameId = value;
                OnPropertyChanged("CurrentGameId");
                // Filtering runs only when this and CurrentRecordType are both non-empty, so
                // assigning string.Empty, as ClearAll does, resets without filtering; a
                // non-numeric value makes Convert.ToInt32 throw back into whichever code set the
                // property.
                if (!string.IsNullOrEmpty(_currentGameId) && !string.IsNullOrEmpty(CurrentRecordType))
                {
                    ScreeningRaceInfo(Convert.ToInt32(_currentGameId), Convert.ToInt32(CurrentRecordType));
                }
            }
        }

        private string _currentRecordType;

        public string CurrentRecordType
        {
            get { return _currentRecordType; }
            set 
            { 
                _currentRecordType = value;
                OnPropertyChanged("CurrentRecordType");
                // Whichever of the two ids is assigned while the other is already non-empty
                // triggers ScreeningRaceInfo, so setting both in a row filters twice when the
                // other still held an earlier value: first with the old pair, then with the new
                // one.
                if (!string.IsNullOrEmpty(CurrentGameId) && !string.IsNullOrEmpty(_currentRecordType))
                {
                    ScreeningRaceInfo(Convert.ToInt32(CurrentGameId), Convert.ToInt32(_currentRecordType));
                }
            }
        }

        private RaceDetailsModel _currentDetailed;
        public RaceDetailsModel CurrentDetailed
        {
            get { return _currentDetailed; }
            set
            {
                _currentDetailed = value;
                OnPropertyChanged("CurrentDetailed");
                // A match requests its records from the server; null instead resets the record
                // list, points, counts, honour image and the two Match flags on the UI thread,
                // with no request.
                if (_currentDetailed != null)
                    GetUserRecord();
                else 
                    Application.Current.Dispatcher.Invoke(delegate {
                        UserRecordInfoCollection.Clear();
                        CurrentPoints = 0;
                        CurrentWinCount = 0;
                        CurrentLoseCount = 0;
                        CurrentHonorImage = string.Empty;
                        IsHaveMatch = true;
                        IsHideMatch = false;
                    });
            }
        }

        private string _getUserName;
        /// <summary>
        /// Name typed by the viewer; when it is null or empty, searches, record requests and the
        /// avatar check all fall back to ProfileData.Player.UserName.
        /// </summary>
        public string GetUserName
        {
            get { return _getUserName; }
            set
            {
                _getUserName = value;
                OnPropertyChanged("GetUserName");
            }
        }

        private ObservableCollection<UserRecordInfoModel> _userRecordInfoCollection;
        public ObservableCollection<UserRecordInfoModel> UserRecordInfoCollection
        {
            // Lazily created like the lookups; GetUserRecordAction replaces it with a new
            // collection, while ClearAll and the null-match path clear it in place.
            get { return _userRecordInfoCollection??(_userRecordInfoCollection=new ObservableCollection<UserRecordInfoModel>()); }
            set
            {
                _userRecordInfoCollection = value;
                OnPropertyChanged("UserRecordInfoCollection");
            }
        }

        private int _currentWinCount;
        public int CurrentWinCount
        {
            get { return _currentWinCount; }
            set
            {
                _currentWinCount = value;
                OnPropertyChanged("CurrentWinCount");
            }
        }

        private int _currentLoseCount;
        public int CurrentLoseCount
        {
            get { return _currentLoseCount; }
            set
            {
                _currentLoseCount = value;
                OnPropertyChanged("CurrentLoseCount");
            }
        }
        private string _currentHonorImage;
        public string CurrentHonorImage
        {
            get { return _currentHonorImage; }
            set
            {
                _currentHonorImage = value;
                OnPropertyChanged("CurrentHonorImage");
            }
        }

        private string _currentUserName;
        public string CurrentUserName
        {
            get { return _currentUserName; }
            set
            {
                _currentUserName = value;
                OnPropertyChanged("CurrentUserName");
            }
        }

        private string _currentAccountPicture;

        public string CurrentAccountPicture
        {
            get { return _currentAccountPicture; }
            set
            {
                _currentAccountPicture = value;
                OnPropertyChanged("CurrentAccountPicture");
            }
        }

        /// <summary>
        /// Visibility state for the page: Refresh and ClearAll set IsHaveMatch and IsHavePhase true
        /// and both Hide flags false, loaded records set IsHaveMatch false and both Hide flags
        /// true, and a null CurrentDetailed restores only the two Match flags.
        /// </summary>
        private bool _isHaveMatch;

        public bool IsHaveMatch
        {
            get { return _isHaveMatch; }
            set
            {
                _isHaveMatch = value;
                OnPropertyChanged("IsHaveMatch");
            }
        }

        private bool _isHavePhase;

        public bool IsHavePhase
        {
            get { return _isHavePhase; }
            set
            {
                _isHavePhase = value;
                OnPropertyChanged("IsHavePhase");
            }
        }

        private bool _isHideMatch;

        public bool IsHideMatch
        {
            get { return _isHideMatch; }
            set
            {
                _isHideMatch = value;
                OnPropertyChanged("IsHideMatch");
            }
        }

        private bool _isHidePhase;
        public bool IsHidePhase
        {
            get { return _isHidePhase; }
            set
            {
                _isHidePhase = value;
                OnPropertyChanged("IsHidePhase");
            }
        }

        private long _currentPoints;

        public long CurrentPoints
        {
            get { return _currentPoints; }
            set
            {
                _currentPoints = value;
                OnPropertyChanged("CurrentPoints");
            }
        }

        /// <summary>
        /// True when the current game's name equals the constant above; it is recomputed only after
        /// a record reply has loaded.
        /// </summary>
        private bool _isHearthstones;
        public bool IsHearthstones
        {
            get { return _isHearthstones; }
            set { SetProperty(ref _isHearthstones, value); }
        }

        #endregion

        // race details
        #region  race details

        private readonly RecordService _recordServiceObj;
        /// <summary>
        /// Every match from the last successful search, across all games and record types;
        /// ScreeningRaceInfo reads it without changing it, and ClearAll leaves it as it is until
        /// the next search replaces it.
        /// </summary>
        private ObservableCollection<RaceDetailsModel> _matchInfoCollection;
        public ObservableCollection<RaceDetailsModel> MatchInfoCollection
        {
            get { return _matchInfoCollection ?? (_matchInfoCollection = new ObservableCollection<RaceDetailsModel>()); }
            set { SetProperty(ref _matchInfoCollection, value); }
        }

        /// <summary>
        /// Subset of MatchInfoCollection for the current game and record type, rebuilt as a new
        /// collection each time the filter runs.
        /// </summary>
        private ObservableCollection<RaceDetailsModel> _currentMatchInfoCollection;
        public ObservableCollection<RaceDetailsModel> CurrentMatchInfoCollection
        {
            get { return _currentMatchInfoCollection ?? (_currentMatchInfoCollection=new ObservableCollection<RaceDetailsModel>()); }
            set
            {
                SetProperty(ref _currentMatchInfoCollection, value);
            }
        }

        #endregion


        /// <summary>
        /// Resets the visibility flags and searches again without clearing the loaded data, so
        /// earlier values stay on screen until the reply replaces them.
        /// </summary>
        public void Refresh()
        {
            IsHidePhase = false;
            IsHideMatch = false;
            IsHaveMatch = true;
            IsHavePhase = true;
            SearchUser();
        }

        public void ClearUp()
        {
        }

        public void Release()
        {
        }

        /// <summary>
        /// Builds the game lookup keyed by GameId as text, so keys compare directly with the string
        /// CurrentGameId; a null list or a repeated GameId throws, and the exception ends in
        /// SearchUserAction's catch.
        /// </summary>
        private Dictionary<string, GameInfoModel> ConvertDictionary(List<BaseGameInfo> list)
        {
            var dtr=new Dictionary<string,GameInfoModel>();
            foreach (var item in list)
            {
                dtr.Add(item.GameId.ToString(), new GameInfoModel()
                {
                    GameId = item.GameId,
                    GameName = item.GameName,
                    GameShortName = item.GameShortName
                });
            }
            return dtr;
        }

        /// <summary>
        /// Copies each wire record field by field into a bindable model; IsHearthstone is not set
        /// here, and IsVisibilityRecord sets it afterwards.
        /// </summary>
        private ObservableCollection<UserRecordInfoModel> ConvertCollection(List<BaseUserRecordInfo> list)
        {
            var collection=new ObservableCollection<UserRecordInfoModel>();
            foreach (var item in list)
            {
                collection.Add(new UserRecordInfoModel()
                {
                    RiMatchId = item.RiMatchId,
                    Assists = item.Assists,
                    BattleId = item.BattleId,
                    CreateTime = item.CreateTime,
                    Death = item.Death,
                    Experience = item.Experience,
                    GameId = item.GameId,
                    Gold = item.Gold,
                    HeroId = item.HeroId,
                    HeroPic = item.HeroPic,
                    Killed = item.Killed,
                    RiMatchName = item.RiMatchName,
                    RiMatchResult = item.RiMatchResult
                });
            }
            return collection;
        }

        private ObservableCollection<RaceDetailsModel> ConvertCollection(List<MatchNameBoxInfos> list)
        {
            // A null match list gives null, and MatchInfoCollection's getter turns that into an
            // empty collection, so filtering later finds nothing.
            if (list == null)
            {
                return null;
            }
            var collection = new ObservableCollection<RaceDetailsModel>();
            foreach (var item in list)
            {
                collection.Add(new RaceDetailsModel()
                {
                    GameId = item.GameId,
                    MatchId = item.MatchId,
                    MatchName = item.MatchName,
                    RecordType = item.RecordType
                });
            }
            return collection;
        }

        /// <summary>
        /// Requests the records of the selected match for the current game and record type; the
        /// reply arrives in GetUserRecordAction, and the service's error callback only logs through
        /// OnExceptionAction.
        /// </summary>
        private void GetUserRecord()
        {
            int gameId, recordType;
            string matchName;
            string userName;
            try
            {
                // Both ids come from the string properties; a non-numeric value throws here and
                // ends in a log entry and a failure message, with no request sent.
                gameId = Convert.ToInt32(CurrentGameId);
                recordType = Convert.ToInt32(CurrentRecordType);
                matchName = CurrentDetailed == null ? null : CurrentDetailed.MatchName;
                // Uses the same fallback as SearchUser, so the records belong to the same player
                // that was searched.
                userName = string.IsNullOrEmpty(GetUserName) ? ProfileData.Player.UserName : GetUserName;
                _recordServiceObj.GetUserRecord(gameId, recordType, matchName, userName,
                    ex => OnExceptionAction("[GetUserRecord]", ex.Message), GetUserRecordAction);
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.Error("(Profile)ProfileViewModel.GetUserRecord(" + ex.StackTrace + ")");
                ShowMessages("获取用户记录失败！");
            }
        }

        /// <summary>
        /// Parses the record reply; the header code picks the branch, and only an Ok reply is
        /// deserialized as the full record body.
        /// </summary>
        private void GetUserRecordAction(byte[] bytes)
        {
            try
            {
                // Reads only the header into its own buffer so the status code is known before
                // choosing which body type to deserialize from bytes.
                var headData = BytesReader.ReadBuffer(ref bytes, 4, 18);
                var head = new RespHeader();
                head.Deserialize(ref headData);
                switch (head.Code)
                {
                    case (int)ErrorCode.Ok:

                        RpcRespone<GetUserRecordInfoResp> resp = new RpcRespone<GetUserRecordInfoResp>();
                        resp.Deserialize(ref bytes);

                        var races = resp.Body.UserRecordInfo;

                        // A missing record body leaves the current view unchanged and shows no
                        // message.
                        if (races == null) return;

                        Application.Current.Dispatcher.Invoke(delegate {
                            UserRecordInfoCollection = ConvertCollection(races.BaseUserRecordInfos);
                            // Without honour info, the image, counts and points keep their earlier
                            // values.
                            if (races.UserHonorInfo != null)
                            {
                                CurrentHonorImage = races.UserHonorInfo.HonorImage;
                                CurrentWinCount = races.UserHonorInfo.WinCount;
                                CurrentLoseCount = races.UserHonorInfo.FailCount;
                                CurrentPoints = races.UserHonorInfo.Points;
                            }
                            // Switches the page from the no-match state to the record state, then
                            // sets each record's game flag.
                            IsHidePhase = true;
                            IsHaveMatch = false;
                            IsHideMatch = true;
                            IsVisibilityRecord();
                        });
                        break;
                    // Known codes show a fixed message; only other codes are deserialized as
                    // RpcError so that the server's message can be logged.
                    case (int)ErrorCode.Unauthorized:
                        ShowMessages("用户名不能为空！");
                        break;
                    case (int)ErrorCode.NotFound:
                        ShowMessages("用户不存在！");
                        break;
                    default:
                        RpcRespone<RpcError> rpcrsp = new RpcRespone<RpcError>();
                        rpcrsp.Deserialize(ref bytes);
                        LogerHepler.Loger.Error("(Profile)ProfileViewModel.GetUserRecordAction(" + rpcrsp.Body.ErrorMsg + ")");
                        ShowMessages("服务器异常！");
                        break;
                }
            }
            catch (Exception ex)
            {
               
                // Any exception above lands here, and its stack trace is logged before the
                // failure notice is shown.
                LogerHepler.Loger.Error("(Profile)ProfileViewModel.GetUserRecordAction(" + ex.StackTrace + ")");
                ShowMessages("获取用户记录失败！");
            }
        }
        /// <summary>
        /// Queries the profile of the typed name, or of the signed-in player when no name is typed;
        /// the reply goes to SearchUserAction and service errors are only logged.
        /// </summary>
        private void SearchUser()
        {
            try
            {
                var userName = string.IsNullOrEmpty(GetUserName) ? ProfileData.Player.UserName : GetUserName;
                _recordServiceObj.SearchUserInfo(userName, ex => OnExceptionAction("[SearchUser]", ex.Message), SearchUserAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message, "Search User Info :" + ex.StackTrace);
                ShowMessages("查询失败，请重新选择选项！");
            }
            
        }

        /// <summary>
        /// Parses the search reply and seeds the whole page from it, then selects the first game
        /// and record type so that filtering and the record request follow.
        /// </summary>
        private void SearchUserAction(byte[] bytes)
        {

            try
            {
                var headData = BytesReader.ReadBuffer(ref bytes, 4, 18);
                var head = new RespHeader();
                head.Deserialize(ref headData);

                switch (head.Code)
                {
                    case (int)ErrorCode.Ok:
                        // The Ok body is read as SearchUserInfoReq, whose fields carry the games,
                        // the record type string, the matches and the user info.
                        RpcRespone<SearchUserInfoReq> resp = new RpcRespone<SearchUserInfoReq>();
                        resp.Deserialize(ref bytes);

                        var races = resp.Body;

                        if (races == null) return;

                        Application.Current.Dispatcher.Invoke(delegate {
                            // The lookups and the match list are replaced before the ids are set,
                            // because the id setters filter MatchInfoCollection against the new
                            // data.
                            DicGameInfo = ConvertDictionary(races.BaseGameInfoList);
                            // RecordType arrives as one delimited string; ParseStr returns null
                            // for an empty string, which the getter then reads as an empty
                            // dictionary.
                            DicRecordType = ParseStr(races.RecordType);
                            MatchInfoCollection = ConvertCollection(races.MatchNameBoxInfos);
                            if (races.BaseUserInfo != null)
                            {
                                CurrentUserName = races.BaseUserInfo.UserName;
                                // Without BaseUserInfo, the name and picture keep their earlier
                                // values.
                                CurrentAccountPicture = PlayerAvatarConverter.GetAvatarByAvatarId(races.BaseUserInfo.AvatarId);
                            }

                            // Takes the first enumerated key of each lookup; with no games or no
                            // record types the value is null, so no filtering and no record
                            // request happen.
                            CurrentRecordType = null;
                            CurrentGameId = DicGameInfo.Count > 0 ? DicGameInfo.First().Key : null;
                            CurrentRecordType = DicRecordType.Count > 0 ? DicRecordType.First().Key : null;
                        });
                        break;
                    case (int)ErrorCode.NotFound:
                        // A missing user or any other error code wipes the page first, so no data
                        // from an earlier player stays visible.
                        ClearAll();
                        ShowMessages("用户不存在！");
                        break;
                    default:
                        ClearAll();
                        RpcRespone<RpcError> rpcrsp = new RpcRespone<RpcError>();
                        rpcrsp.Deserialize(ref bytes);
                        LogerHepler.Loger.Error("(Profile)ProfileViewModel.SearchUserAction(" + rpcrsp.Body.ErrorMsg + ")");
                        ShowMessages("查询失败，请检查输入字符是否正确！");
                        break;
                }
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.Error("(Profile)ProfileViewModel.SearchUserAction(" + ex.StackTrace + ")");
                ShowMessages("数据异常！");
            }
        }

        /// <summary>
        /// Unlike Refresh, this path clears everything before it searches.
        /// </summary>
        private void SearchUserInfo()
        {
            ClearAll();
            SearchUser();
        }

        /// <summary>
        /// Keeps the matches of the given game and record type, publishes them, and selects the
        /// first one, which through CurrentDetailed either loads records or resets the record view.
        /// For example, with matches (game 3, type 1), (3, 2) and (3, 1) and arguments 3 and 1, the
        /// first and third are kept and the first becomes current.
        /// </summary>
        private void ScreeningRaceInfo(int gameId, int recordType)
        {
            Application.Current.Dispatcher.Invoke(delegate {
                var collection = new ObservableCollection<RaceDetailsModel>();
            foreach (var t in MatchInfoCollection)
            {
                if (t.GameId != gameId || t.RecordType != recordType) continue;
                collection.Add(t);
            }
            CurrentMatchInfoCollection = collection;
            CurrentDetailed = collection.Count == 0 ? null : collection.First();
            }); 
        }

        /// <summary>
        /// Sets IsHearthstones from the current game's name and gives every loaded record the
        /// opposite value in its IsHearthstone flag.
        /// </summary>
        private void IsVisibilityRecord()
        {
            Application.Current.Dispatcher.Invoke(delegate {
            // Looks up the entry whose key equals CurrentGameId; if no entry matches, Value is
            // null and ToString throws, which ends in GetUserRecordAction's catch.
            var gameName = DicGameInfo.FirstOrDefault(p => p.Key == CurrentGameId).Value.ToString();
            IsHearthstones = gameName == Hearthstone;
            if (IsHearthstones)
            {
                foreach (var t in UserRecordInfoCollection)
                {
                    t.IsHearthstone = false;
                }
            }
            else
            {
                foreach (var t1 in UserRecordInfoCollection)
                {
                    t1.IsHearthstone = true;
                }
            }
            });
        }

        /// <summary>
        /// 清除所有
        /// </summary>
        private void ClearAll()
        {
            // Runs on the UI thread and clears or replaces the data; the empty ids stop ScreeningRaceInfo, and
            // setting CurrentDetailed to null also runs its own reset.
            Application.Current.Dispatcher.Invoke(delegate
            {
                CurrentPoints = 0;
                CurrentGameId = string.Empty;
                CurrentRecordType = string.Empty;
                CurrentDetailed = null;
                CurrentUserName = string.Empty;
                CurrentWinCount = 0;
                CurrentLoseCount = 0;
                CurrentAccountPicture = string.Empty;
                CurrentHonorImage = string.Empty;
                UserRecordInfoCollection.Clear();
                DicGameInfo = new Dictionary<string, GameInfoModel>();
                DicRecordType = new Dictionary<string, string>();
                CurrentMatchInfoCollection.Clear();
                IsHidePhase = false;
                IsHideMatch = false;
                IsHaveMatch = true;
                IsHavePhase = true;
            });
        }

        /// <summary>
        /// Writes one error line through log4net that combines the log text and the message;
        /// service error callbacks and failed searches both use it.
        /// </summary>
        private void OnExceptionAction(string message, string log)
        {
            LogerHepler.Loger.ErrorFormat("(ProfileViewModel)OnExceptionAction:" + log + "Exception. {0}", message);
        }

        /// <summary>
        /// Splits comma-separated "key:value" pairs into a dictionary. For example, "1:A,2:B" gives
        /// keys "1" and "2" with values "A" and "B", and those keys become CurrentRecordType
        /// values. A pair without a colon or a repeated key throws.
        /// </summary>
        private Dictionary<string, string> ParseStr(string tempStr)
        {
            if (string.IsNullOrEmpty(tempStr)) return null;
            var dtr = new Dictionary<string, string>();
            var strArrays = tempStr.Split(',');
            foreach (var t in strArrays)
            {
                var strArrays1 = t.Split(':');
                dtr.Add(strArrays1[0], strArrays1[1]);
            }
            return dtr;
        }

        /// <summary>
        /// Shows the box on the UI thread, so callers need not be on that thread themselves.
        /// </summary>
        private void ShowMessages(string message)
        {
            Application.Current.Dispatcher.Invoke(delegate {
                MetroMessageBox.Show(message);
            });
        }

        /// <summary>
        /// Opens the avatar dialog only on the viewer's own profile, then refreshes the shown
        /// picture.
        /// </summary>
        private void ChangePlayerAvatarInvoke()
        {
            // Player status ids 1 and 4 make the command do nothing.
            if (ProfileData.Player.Status.Id == 1 || ProfileData.Player.Status.Id == 4)
                return;
            var userName = string.IsNullOrEmpty(GetUserName) ? ProfileData.Player.UserName : GetUserName;

            // string.Equals compares ordinally, so a typed name that differs only in case also
            // keeps the dialog closed.
            if (!string.Equals(userName, ProfileData.Player.UserName))
                return;

            var window = new ChangePlayerAvatarView(ProfileData.Player)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // ShowDialog blocks until the dialog closes, so the next line reads the avatar id of
            // the same player object after any change the dialog made.
            window.ShowDialog();
            CurrentAccountPicture = PlayerAvatarConverter.GetAvatarByAvatarId(ProfileData.Player.AvatarId);
        }
    }
}
