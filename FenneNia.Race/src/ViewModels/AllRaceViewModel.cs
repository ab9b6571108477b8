/*
 * View model for a WPF screen that lists all races, lets the user filter and page through them,
 * counts down to round starts, and starts registration. Refresh runs Release and then Init, which
 * creates the countdown timer, requests the filter options and asks for the first page. Service
 * callbacks receive raw response bytes, check a header, deserialize the typed body and update the
 * bound collections through the application dispatcher. Any filter choice clears the list and
 * fetches again from offset zero, while the fetch-more command appends pages until the list count
 * reaches the server's total. Opening a race or signing up passes the race id and player through
 * RaceData to the next workspace or dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.Race.Views;
using FenneNia.Resources;
using FenneNia.UI.Controls;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// Name, Refresh and ClearUp are the workspace-facing members; Refresh rebuilds all state from
    /// scratch, while ClearUp only tears it down.
    /// </summary>
    public class AllRaceViewModel : BindableBase, IWorkSpace
    {
        #region Constant
        /// <summary>
        /// Number of races asked for per request. With the offset taken from the current list
        /// count, requests start at 0, then 15, then 30, and so on.
        /// </summary>
        private const int PageSize = 15;
        /// <summary>
        /// Image shown in ShowModelPic while IsShowThumbnail is false.
        /// </summary>
        private const string ShowThumbnailPic = @"pack://application:,,,/FenneNia.Race;Component/Resources/Images/show_thumbnail.png";
        /// <summary>
        /// Image shown in ShowModelPic while IsShowThumbnail is true.
        /// </summary>
        private const string ShowListPic = @"pack://application:,,,/FenneNia.Race;Component/Resources/Images/show_list.png";
        #endregion

        #region Field

        /// <summary>
        /// Set while a page request is outstanding and cleared by the response or error handlers,
        /// so FetchMoreDataInvoke does not send overlapping requests.
        /// </summary>
        private bool _busy;
        private ObservableCollection<WholeRaceModel> _allRaceModelList;
        private ObservableCollection<BasicModel> _hasPasswordList;
        private ObservableCollection<BasicModel> _bonusRangeList;
        private ObservableCollection<BasicModel> _joinRaceUserList;
        private ObservableCollection<BasicModel> _raceStatusList;
        private ObservableCollection<RaceRegionModel> _raceRegionList;
        private BasicModel _selectHasPassword;
        private BasicModel _selectBonusRange;
        private BasicModel _selectJoinRaceUser;
        private BasicModel _selectRaceStatus;
        private RaceRegionModel _selectRaceRegion;
        private readonly IWholeRaceService _wholeRaceService;
        /// <summary>
        /// Total race count reported by the last page response; paging stops once
        /// AllRaceModelList.Count equals it. It is reset to zero whenever the list is cleared.
        /// </summary>
        private int _raceTotal;
        private string _resDescription;
        private WholeRaceModel _selectRaceModel;
        private string _showModelPic;
        private bool _isShowThumbnail;
        /// <summary>
        /// One-second countdown timer. InitDispatcherTimer creates it, a page response containing a
        /// countdown race starts it, and release discards it after unhooking its handler.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Zero floor for countdowns: a race's TimeDifference is only decreased while it is still
        /// above this value.
        /// </summary>
        private TimeSpan _minTimeSpan;
        #endregion

        #region Property

        /// <summary>
        /// 是否有密码
        /// </summary>
        public ObservableCollection<BasicModel> HasPasswordList
        {
            // Lazily creates an empty collection. A null assigned by the setter, which happens
            // when ParseStr gets an empty option string, therefore reads back as an empty list
            // rather than null.
            get { return _hasPasswordList ?? (_hasPasswordList = new ObservableCollection<BasicModel>()); }
            set
            {
                _hasPasswordList = value;
                OnPropertyChanged(()=> HasPasswordList);
            }
        }

        /// <summary>
        /// 选择是否有密码
        /// </summary>
        public BasicModel SelectHasPassword
        {
            get { return _selectHasPassword; }
            set
            {
                _selectHasPassword = value;
                OnPropertyChanged(()=>SelectHasPassword);
                // 参数选择后刷新
                if (SelectHasPassword != null)
                {
                    // A non-null choice, including the placeholder with id -1, reloads the list
                    // with the new filter. The null assignments made by ReleaseFilterBox skip the
                    // reload.
                    RefreshAllRace();
                }
            }
        }

        /// <summary>
        /// 奖金范围
        /// </summary>
        public ObservableCollection<BasicModel> BonusRangeList
        {
            get { return _bonusRangeList ?? (_bonusRangeList = new ObservableCollection<BasicModel>()); }
            set
            {
                _bonusRangeList = value;
                OnPropertyChanged(()=>BonusRangeList);
            }
        }

        /// <summary>
        /// 选择奖金范围
        /// </summary>
        public BasicModel SelectBonusRange
        {
            get { return _selectBonusRange; }
            set
            {
                _selectBonusRange = value;
                OnPropertyChanged(()=>SelectBonusRange);
                // 参数选择后刷新
                if (SelectBonusRange != null)
                {
                    // RaceAllRace clears the list before fetching, so the request's offset becomes
                    // 0 instead of appending to results from the old filter.
                    RefreshAllRace();
                }
            }
        }

        /// <summary>
        /// 报名赛事人数
        /// </summary>
        public ObservableCollection<BasicModel> JoinRaceUserList
        {
            get { return _joinRaceUserList ?? (_joinRaceUserList = new ObservableCollection<BasicModel>()); }
            set
            {
                _joinRaceUserList = value;
                OnPropertyChanged(()=> JoinRaceUserList);
            }
        }

        /// <summary>
        /// 选择报名赛事人数
        /// </summary>
        public BasicModel SelectJoinRaceUser
        {
            get { return _selectJoinRaceUser; }
            set
            {
                _selectJoinRaceUser = value;
                OnPropertyChanged(()=>SelectJoinRaceUser);
                // 参数选择后刷新
                if (SelectJoinRaceUser != null)
                {
                    RefreshAllRace();
                }
            }
        }

        /// <summary>
        /// 赛事活动状态
        /// </summary>
        public ObservableCollection<BasicModel> RaceStatusList
        {
            get { return _raceStatusList ?? (_raceStatusList = new ObservableCollection<BasicModel>()); }
            set
            {
                _raceStatusList = value;
                OnPropertyChanged(()=>RaceStatusList);
            }
        }

        /// <summary>
        /// 选择赛事活动状态
        /// </summary>
        public BasicModel SelectRaceStatus
        {
            get { return _selectRaceStatus; }
            set
            {
                _selectRaceStatus = value;
                OnPropertyChanged(()=> SelectRaceStatus);
                // 参数选择后刷新
                if (SelectRaceStatus != null)
                {
                    RefreshAllRace();
                }
            }
        }

        /// <summary>
        /// 赛事区域
        /// </summary>
        public ObservableCollection<RaceRegionModel> RaceRegionList
        {
            get { return _raceRegionList ?? (_raceRegionList = new ObservableCollection<RaceRegionModel>()); }
            set
            {
                _raceRegionList = value;
                OnPropertyChanged(()=>RaceRegionList);
            }
        }

        /// <summary>
        /// 选择赛事区域
        /// </summary>
        public RaceRegionModel SelectRaceRegion
        {
            get { return _selectRaceRegion; }
            set
            {
                _selectRaceRegion = value;
                OnPropertyChanged(()=>SelectRaceRegion);
                // 参数选择后刷新
                if (SelectRaceRegion != null)
                {
                    // A region choice feeds both GameId and AreaId of the request. The placeholder
                    // region carries -1 for both, which matches the values sent when nothing is
                    // selected.
                    RefreshAllRace();
                }
            }
        }

        /// <summary>
        /// 所有赛事列表
        /// </summary>
        public ObservableCollection<WholeRaceModel> AllRaceModelList
        {
            get { return _allRaceModelList ?? (_allRaceModelList = new ObservableCollection<WholeRaceModel>()); }
            set
            {
                // Because of the reference check, reassigning the same collection raises no change
                // notice. Normal updates use Add and Clear on the existing instance instead.
                if (_allRaceModelList != value)
                {
                    _allRaceModelList = value;
                    OnPropertyChanged(()=>AllRaceModelList);
                }
            }
        }

        /// <summary>
        /// 选择赛事
        /// </summary>
        public WholeRaceModel SelectRaceModel
        {
            get { return _selectRaceModel; }
            set
            {
                // Only a different value is processed, so setting the current race again does not
                // navigate twice.
                if (!Equals(_selectRaceModel, value))
                {
                    SetProperty(ref _selectRaceModel, value);
                    if (SelectRaceModel != null)
                    {
                        // HomeViewName gets the same text as this view model's Name, and RaceId
                        // gets the chosen race, before the workspace message is sent.
                        RaceData.HomeViewName = "全部赛事";
                        RaceData.RaceId = SelectRaceModel.RaceId;
                        // ChangeWorkSpace ends with Release, whose ReleaseRace sets
                        // SelectRaceModel back to null. That nested set passes the Equals check
                        // but, being null, does not navigate again, and no race stays selected for
                        // the next visit.
                        ChangeWorkSpace("赛事详情");
                    }
                }
            }
        }

        /// <summary>
        /// 展示页面的切换图片
        /// </summary>
        public string ShowModelPic
        {
            get { return _showModelPic; }
            set
            {
                _showModelPic = value;
                OnPropertyChanged(()=>ShowModelPic);
            }
        }

        /// <summary>
        /// 列表展示模式是否为缩略图模式
        /// </summary>
        public bool IsShowThumbnail
        {
            get { return _isShowThumbnail; }
            set
            {
                _isShowThumbnail = value;
                OnPropertyChanged(()=> IsShowThumbnail);

                // The icon shows the picture for the other mode: true gives ShowListPic and false
                // gives ShowThumbnailPic.
                ShowModelPic = IsShowThumbnail ? ShowListPic : ShowThumbnailPic;
            }
        }

        /// <summary>
        ///  工作页面名称
        /// </summary>
        public string Name
        {
            // Constant workspace name; the same text is stored in RaceData.HomeViewName when a
            // race is opened.
            get { return "全部赛事"; }
        }

        /// <summary>
        /// Takes a WholeRaceModel command parameter and runs PlayerSignUpInvoke with it.
        /// </summary>
        public ICommand PlayerSignUpCommand
        {
            get; set;
        }

        /// <summary>
        /// Runs FetchMoreDataInvoke to append the next page.
        /// </summary>
        public ICommand FetchMoreDataCommand
        {
            get; set;
        }

        public ICommand ChangeDisplayListCommand
        {
            get; set;
        }

        public bool Busy
        {
            get
            {
                return _busy;
            }
            set
            {
                _busy = value;
                OnPropertyChanged(() => Busy);
            }
        }

        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value);
                // Every assignment queues a message box with the new text on the application
                // dispatcher, even when the text is unchanged. BeginInvoke lets the setter return
                // before the box appears, so the response handlers that set this are not held up
                // by it.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show(value);
                }), null);
            }
        }
        #endregion

        #region Constructor

        public AllRaceViewModel()
        {
            // Only state and commands are set up here; no data is requested until Refresh calls
            // Init.
            Busy = false;
            // Setting false here also sets ShowModelPic, through the IsShowThumbnail setter.
            IsShowThumbnail = false;
            _minTimeSpan = new TimeSpan(0,0,0,0);
            // Service used for every filter, list and registration request in this class.
            _wholeRaceService = new WholeRaceService();
            PlayerSignUpCommand = new RelayCommand<WholeRaceModel>(PlayerSignUpInvoke);
            FetchMoreDataCommand = new RelayCommand(FetchMoreDataInvoke);
            ChangeDisplayListCommand = new RelayCommand(ChangeDisplayListInvoke);
        }

        #endregion

        #region Public Method

        public void Refresh()
        {
            // Release runs before Init so that each refresh starts from empty collections.
            // ConvertToRaceFilterBox adds regions onto RaceRegionList instead of replacing the
            // list, so without the clear the regions would appear twice.
            Release();
            Init();
        }

        public void ClearUp()
        {
            Release();
        }

        public void Release()
        {
            // Filters are cleared first. Their setters skip reloading when given null, so tearing
            // down sends no list request.
            ReleaseFilterBox();

            ReleaseRace();

            ReleaseDispatcherTimer();
        }

        #endregion

        #region Private Method

        private void ReleaseRace()
        {
            // Clearing the list makes the next request's offset 0. Zeroing _raceTotal along with
            // the empty list keeps FetchMoreDataInvoke from paging, since 0 equals 0, until a
            // response sets a new total.
            AllRaceModelList.Clear();
            _raceTotal = 0;
            SelectRaceModel = null;
        }

        private void ReleaseFilterBox()
        {
            HasPasswordList.Clear();
            SelectHasPassword = null;

            BonusRangeList.Clear();
            SelectBonusRange = null;

            JoinRaceUserList.Clear();
            SelectJoinRaceUser = null;

            RaceStatusList.Clear();
            SelectRaceStatus = null;

            RaceRegionList.Clear();
            SelectRaceRegion = null;
        }

        private void ReleaseDispatcherTimer()
        {
            if (_dispatcherTimer == null)
            {
                return;
            }

            _dispatcherTimer.Stop();
            // Unhooking the handler before dropping the reference keeps the old timer from ticking
            // into this view model. InitDispatcherTimer then builds a fresh one.
            _dispatcherTimer.Tick -= OnRefreshCountDownTick;
            _dispatcherTimer = null;
        }

        private void RefreshAllRace()
        {
            // Clearing must come first because GetWholeRaceReqByFilter computes the offset from
            // the list count.
            ReleaseRace();
            InitWholeRaceData();
        }

        /// <summary>
        /// 玩家报名调用方法
        /// </summary>
        /// <param name="raceInfo"></param>
        private void PlayerSignUpInvoke(WholeRaceModel raceInfo)
        {
            // RaceId is stored before any dialog opens; ConvertToIndividualRegister later reads it
            // back from RaceData.
            RaceData.RaceId = raceInfo.RaceId;
            // For a password race, CheckRacePwd is reset to false and the modal password dialog
            // opens. ShowDialog blocks until the dialog closes, and registration below proceeds
            // only if CheckRacePwd is true by then.
            if (!String.IsNullOrEmpty(raceInfo.IsRacePwd) && raceInfo.IsRacePwd.Equals(YesOrNo.yes.ToString()))
            {
                RaceData.CheckRacePwd = false;
                var raceRegisterPwdView = new RaceRegisterPwdView
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                raceRegisterPwdView.ShowDialog();
            }

            try
            {
                // Registration is sent when IsRacePwd equals the no value, or equals the yes value
                // and the password check passed. These are exact string matches against the enum
                // names, so a null, empty or other value sends nothing.
                if ((!String.IsNullOrEmpty(raceInfo.IsRacePwd)&&raceInfo.IsRacePwd.Equals(YesOrNo.no.ToString())) ||
                    (!String.IsNullOrEmpty(raceInfo.IsRacePwd)&&raceInfo.IsRacePwd.Equals(YesOrNo.yes.ToString()) && RaceData.CheckRacePwd))
                {
                    // Team races register by user name and reply through RaceRegisterRespAction.
                    // Single races send the game type as an int plus the player uid and reply
                    // through IndividualRegisterRespAction. Other game types send nothing.
                    if (raceInfo.EnumGameId == EnumGameType.Team)
                    {
                        _wholeRaceService.RaceRegisterByPlayerId(raceInfo.RaceId, RaceData.Player.UserName,
                                                                 ex => OnExceptionAction(ex.Message),
                                                                 RaceRegisterRespAction);
                    }
                    else if (raceInfo.EnumGameId == EnumGameType.Single)
                    {
                        _wholeRaceService.IndividualRegisterByPlayerId(raceInfo.RaceId, (int)raceInfo.EnumGameId,
                                                                       RaceData.Player.Uid,
                                                                       ex => OnExceptionAction(ex.Message),
                                                                       IndividualRegisterRespAction);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception thrown while sending is only logged; this path shows the user no
                // message box.
                OnExceptionAction(e.Message);
            }
        }

        private void FetchMoreDataInvoke()
        {
            // Skips while a request is in flight or once everything is loaded. Example: with a
            // total of 32, the list grows to 15, then 30, then 32; after that 32 equals 32 and the
            // command does nothing.
            if (Busy || _raceTotal == AllRaceModelList.Count)
            {
                return;
            }
            Busy = true;
            // The work item only posts InitWholeRaceData back to the UI dispatcher, so the request
            // is still built on the UI thread, where AllRaceModelList is read for the offset.
            ThreadPool.QueueUserWorkItem(param =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(InitWholeRaceData), null);
                });
        }

        /// <summary>
        /// 切换展示列表模式
        /// </summary>
        private void ChangeDisplayListInvoke()
        {
            // The IsShowThumbnail setter also swaps ShowModelPic.
            IsShowThumbnail = !IsShowThumbnail;
        }

        private void Init()
        {
            // Busy is raised before any request, so a fetch-more call cannot start while the first
            // page is loading.
            Busy = true;

            // The timer is created before the first page is requested, so the list response can
            // start it when countdown races arrive.
            InitDispatcherTimer();
            InitRaceFilterBox();
            InitWholeRaceData();
        }

        /// <summary>
        /// 初始化计时器
        /// </summary>
        private void InitDispatcherTimer()
        {
            // An existing timer is reused; a new one is created only after ReleaseDispatcherTimer
            // has cleared the field.
            if (_dispatcherTimer == null)
            {
                _dispatcherTimer = new DispatcherTimer
                    {
                        Interval = new TimeSpan(0, 0, 0, 1)
                    };
                _dispatcherTimer.Tick += OnRefreshCountDownTick;
            }
        }

        /// <summary>
        /// 加载过滤器
        /// </summary>
        private void InitRaceFilterBox()
        {
            try
            {
                // Errors reported through the callback and exceptions thrown while sending both
                // only go to the log. A filter failure leaves Busy unchanged.
                _wholeRaceService.GetRaceFilterBox(ex => OnExceptionAction(ex.Message), GetRaceFilterBoxRespAction);
            }
            catch (Exception e)
            {
                OnExceptionAction(e.Message);
            }
        }

        /// <summary>
        /// 初始化赛事列表数据
        /// </summary>
        private void InitWholeRaceData()
        {
            try
            {
                // Busy is set here as well because filter changes reach this method without going
                // through Init or FetchMoreDataInvoke.
                Busy = true;
                var req = GetWholeRaceReqByFilter();
                // This uses the error handler that also clears Busy, so a failed page does not
                // block later paging.
                _wholeRaceService.GetWholeRaceList(req, ex => OnAllRaceExceptionAction(ex.Message), GetWholeRaceRespAction);
            }
            catch (Exception e)
            {
                OnAllRaceExceptionAction(e.Message);
            }
        }

        /// <summary>
        /// 通过过滤器获取查询参数信息
        /// </summary>
        /// <returns></returns>
        private GetWholeRaceReq GetWholeRaceReqByFilter()
        {
            // Offset is the number of races already shown, so each call asks for the next PageSize
            // races; after a clear the offset is 0.
            var req = new GetWholeRaceReq
                {
                    UserId = (long)RaceData.Player.Uid,
                    Offset = AllRaceModelList.Count,
                    PageSize = PageSize
                };

            // An unselected filter is sent as -1, the same id ParseStr gives the placeholder
            // option. Choosing the placeholder and choosing nothing therefore produce the same
            // request.
            if (SelectHasPassword == null)
            {
                req.ExistPwd = -1;
            }
            else
            {
                req.ExistPwd = SelectHasPassword.ModelId;
            }

            if (SelectBonusRange == null)
            {
                req.BonusRange = -1;
            }
            else
            {
                req.BonusRange = SelectBonusRange.ModelId;
            }

            if (SelectJoinRaceUser == null)
            {
                req.JoinUserCount = -1;
            }
            else
            {
                req.JoinUserCount = SelectJoinRaceUser.ModelId;
            }

            if (SelectRaceStatus == null)
            {
                req.MatchStatus = -1;
            }
            else
            {
                req.MatchStatus = SelectRaceStatus.ModelId;
            }

            // The region sets two fields together: both are -1 when no region is selected,
            // otherwise they take the region's game type and area.
            if (SelectRaceRegion == null)
            {
                req.GameId = -1;
                req.AreaId = -1;
            }
            else
            {
                req.GameId = SelectRaceRegion.GameTypeId;
                req.AreaId = SelectRaceRegion.AreaId;
            }

            return req;
        }

        private void GetRaceFilterBoxRespAction(byte[] bytes)
        {
            // The header is read from a slice of the response bytes and checked before the whole
            // buffer is deserialized into the typed body.
            var headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);

            if (respHeader.Code == (int)ResponseCode.Success)
            {
                var rpcResp = new RpcRespone<RaceFilterBoxResp>();
                rpcResp.Deserialize(ref bytes);
                var filterBox = rpcResp.Body;
                // A success with no body leaves the filter lists as they are.
                if (filterBox == null)
                {
                    return;
                }
                // Invoke runs the collection updates on the application's UI thread and waits for
                // them to finish, whatever thread delivered the callback.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ConvertToRaceFilterBox(filterBox);
                    }));
            }
            else
            {
                // On any non-success code, the same bytes are read as an error body, which is only
                // logged.
                var rpcResp = new RpcRespone<RpcError>();
                rpcResp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Get Race Filter Box Failed. {0}", rpcResp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 转化为赛事过滤器
        /// </summary>
        /// <param name="filterBox"></param>
        private void ConvertToRaceFilterBox(RaceFilterBoxResp filterBox)
        {
            if (filterBox.MatchFilterBox != null)
            {
                // ParseStr returns null for an empty string, so a missing option set leaves that
                // list empty through the lazy getter.
                HasPasswordList = ParseStr(filterBox.MatchFilterBox.ExistPwd);
                BonusRangeList = ParseStr(filterBox.MatchFilterBox.BonusRange);
                JoinRaceUserList = ParseStr(filterBox.MatchFilterBox.JoinUserCount);
                RaceStatusList = ParseStr(filterBox.MatchFilterBox.Status);
            }

            // Regions are appended to the existing collection after a single placeholder whose ids
            // are -1. If the region list is null or empty, not even the placeholder is added.
            if (filterBox.RegionList != null && filterBox.RegionList.Count > 0)
            {
                RaceRegionList.Add(new RaceRegionModel
                {
                    AreaId = -1,
                    GameTypeId = -1,
                    AreaName = "---请选择---"
                });

                RaceRegionModel tempModel;
                foreach (var region in filterBox.RegionList)
                {
                    tempModel = new RaceRegionModel
                        {
                            AreaId = region.AreaId,
                            GameTypeId = region.GameTypeId,
                            AreaName = region.AreaName
                        };

                    RaceRegionList.Add(tempModel);
                }
            }
        }

        private void GetWholeRaceRespAction(byte[] bytes)
        {
            var headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);

            if (respHeader.Code == (int)ResponseCode.Success)
            {
                var rpcResp = new RpcRespone<GetWholeRaceResp>();
                rpcResp.Deserialize(ref bytes);
                var races = rpcResp.Body;
                // A success with no page data only clears Busy; the list and the total stay as
                // they were.
                if (races == null || races.MatchPageList == null)
                {
                    Busy = false;
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Busy = false;
                        // The total is recorded before the empty check, so even an empty page
                        // updates the server's count that FetchMoreDataInvoke uses to decide when
                        // paging ends.
                        _raceTotal = races.Total;

                        var raceLst = races.MatchPageList.Result;
                        if (raceLst == null || raceLst.Count <= 0)
                        {
                            return;
                        }

                        WholeRaceModel tempModel;
                        foreach (var raceInfo in raceLst)
                        {
                            tempModel = ConvertToWholeRaceModel(raceInfo);
                            // Races are always appended here; the list is cleared only in
                            // ReleaseRace.
                            AllRaceModelList.Add(tempModel);
                        }

                        // The timer is started only if it still exists and at least one loaded
                        // race is in countdown mode.
                        if (_dispatcherTimer != null && AllRaceModelList.Any(r => r.TimeModel == ShowTimeModel.CountDown))
                        {
                            _dispatcherTimer.Start();
                        }
                    }));
            }
            else
            {
                // Busy is cleared before the error is read, so the user can trigger another fetch.
                Busy = false;

                var rpcResp = new RpcRespone<RpcError>();
                rpcResp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Get Whole Race Failed. {0}", rpcResp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 转换为赛事模型
        /// </summary>
        /// <param name="raceInfo"></param>
        /// <returns></returns>
        private WholeRaceModel ConvertToWholeRaceModel(RaceInfo raceInfo)
        {
            WholeRaceModel raceModel = new WholeRaceModel();
            raceModel.RaceId = raceInfo.Id;
            // GameId is cast straight to EnumGameType, which PlayerSignUpInvoke later uses to
            // choose between team and single registration.
            raceModel.EnumGameId = (EnumGameType)raceInfo.GameId;
            raceModel.AreaId = raceInfo.AreaId;
            raceModel.AreaName = raceInfo.AreaName;
            raceModel.RaceName = raceInfo.MatchName;
            raceModel.CreateRaceUserId = raceInfo.CreateMatchUserId;
            raceModel.CreateRaceUserName = raceInfo.CreateMatchUserName;
            raceModel.RaceStatus = raceInfo.MatchStatus;
            raceModel.EnrollStatus = raceInfo.EnrollStatus;
            raceModel.RaceLogo = raceInfo.Logo;
            raceModel.SmailImage = raceInfo.SmailImage;
            raceModel.WealthNumber = raceInfo.WealthNumber;
            // An empty enrolment time leaves the model's default. A non-empty one goes through
            // DateTime.Parse with the current culture and throws if it cannot be parsed.
            if (!String.IsNullOrEmpty(raceInfo.EnrollBeginTime))
            {
                raceModel.EnrollBeginTime = DateTime.Parse(raceInfo.EnrollBeginTime);
            }
            if (!String.IsNullOrEmpty(raceInfo.EnrollEndTime))
            {
                raceModel.EnrollEndTime = DateTime.Parse(raceInfo.EnrollEndTime);
            }
            raceModel.EnrollCount = raceInfo.EnrollCount;
            raceModel.RacePwd = raceInfo.MatchPwd;
            raceModel.IsRacePwd = raceInfo.IsMatchPwd;
            if (raceInfo.BonusInfo != null)
            {
                // Bonus figures are written into the model's existing BonusDetailsInfo object. The
                // enrolment fee is copied only when BonusInfo is present.
                RaceBonusDetails bonusDetails = raceModel.BonusDetailsInfo;
                bonusDetails.RegistrationFee = raceInfo.EnrollFee;
                bonusDetails.ChampionBonus = raceInfo.BonusInfo.FirstBonus;
                bonusDetails.SecondBonus = raceInfo.BonusInfo.SecondBonus;
                bonusDetails.FourthBonus = raceInfo.BonusInfo.ThirdBonus;
            }
            if (!String.IsNullOrEmpty(raceInfo.SysTime))
            {
                raceModel.SystemTime = Convert.ToDateTime(raceInfo.SysTime);
            }
            // An empty round start becomes DateTime.MinValue, and no countdown is computed.
            if (String.IsNullOrEmpty(raceInfo.RoundBeginTime))
            {
                raceModel.RoundBeginDateTime = DateTime.MinValue;
            }
            else
            {
                raceModel.RoundBeginDateTime = Convert.ToDateTime(raceInfo.RoundBeginTime);
                if (raceModel.TimeModel == ShowTimeModel.CountDown)
                {
                    // The countdown is the round start minus the system time, both taken from the
                    // response. Example: a round start of 20:00:00 and a system time of 19:58:30
                    // give 00:01:30, which the timer then lowers by one second per tick.
                    raceModel.TimeDifference = raceModel.RoundBeginDateTime - raceModel.SystemTime;
                }
            }
            return raceModel;
        }

        /// <summary>
        /// 战队报名响应方法
        /// </summary>
        /// <param name="bytes"></param>
        private void RaceRegisterRespAction(byte[] bytes)
        {
            var headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);

            // Three outcomes are handled: success opens the team dialog, a not-enough-gold code
            // starts recharge, and any other code shows the server's error.
            if (respHeader.Code == (int)ResponseCode.Success)
            {
                var rpcResp = new RpcRespone<RaceRegisterResp>();
                rpcResp.Deserialize(ref bytes);

                var infos = rpcResp.Body;
                // The team dialog opens only when the response lists at least one member, because
                // ConvertToRaceRegisterModel reads the team from the first entry. Otherwise a
                // fixed message box is shown.
                if (infos != null && infos.SelectByCreateName != null && infos.SelectByCreateName.Count > 0)
                {
                    var teamLst = infos.SelectByCreateName;
                    RaceRegisterViewModel raceRegisterVm = ConvertToRaceRegisterModel(teamLst);
                    raceRegisterVm.ApplyFee = infos.ApplyFee;
                    // The dialog runs modally on the UI thread, and Invoke waits until it closes.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var raceRegistView = new RaceRegisterView(raceRegisterVm)
                                {
                                    Owner = Application.Current.MainWindow,
                                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                                };
                            raceRegistView.ShowDialog();
                        }));
                }
                else
                {
                    ResDescription = "获取战队成员报名信息异常！";
                }
            }
            else if (respHeader.Code == (int)ResponseCode.RaceGoldNotEnough)
            {
                // Not enough gold is only logged before CommonFunction.Recharge is called; no
                // message box is shown.
                Loger.Info("(Race)Submit Race Register Failed: Gold is not enugh");
                CommonFunction.Recharge();
            }
            else
            {
                var rpcResp = new RpcRespone<RpcError>();
                rpcResp.Deserialize(ref bytes);
                // The server's error text is shown to the user and also logged.
                ResDescription = rpcResp.Body.ErrorMsg;
                Loger.ErrorFormat("(Race)Race Register Resp Exception. {0}", rpcResp.Body.ErrorMsg);
    }
        }

        private RaceRegisterViewModel ConvertToRaceRegisterModel(List<TeamPlayerInfo> teamInfoLst)
        {
            RaceRegisterViewModel raceRegisterVm = new RaceRegisterViewModel();
            // Team id and name come from the first entry. The caller ensures the list is not
            // empty; an empty list would throw here.
            raceRegisterVm.Teamid = teamInfoLst[0].TeamId;
            raceRegisterVm.TeamName = teamInfoLst[0].Name;

            for (int i = 0; i < teamInfoLst.Count; i++)
            {
                // Every member starts with IsSignUp false, and the avatar image is resolved from
                // AvatarId.
                TeamPlayerViewModel raceRegisterModel = new TeamPlayerViewModel()
                    {
                        Uid = teamInfoLst[i].Id,
                        NickName = teamInfoLst[i].UserName,
                        AvatarId = teamInfoLst[i].AvatarId,
                        Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(teamInfoLst[i].AvatarId),
                        IsSignUp = false
                };
                raceRegisterVm.TeamPlayerCollection.Add(raceRegisterModel);
            }
            return raceRegisterVm;
        }

        private void IndividualRegisterRespAction(byte[] bytes)
        {
            var headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);

            // Same three-way handling as RaceRegisterRespAction, but for a single player.
            if (respHeader.Code == (int)ResponseCode.Success)
            {
                var rpcResp = new RpcRespone<IndividualRegisterResp>();
                rpcResp.Deserialize(ref bytes);

                var infos = rpcResp.Body;
                // UserInfo is required; without it a fixed message box is shown and no dialog
                // opens.
                if (infos != null && infos.UserInfo != null)
                {
                    var userInfo = infos.UserInfo;
                    IndividualRegisterViewModel raceRegisterVm = ConvertToIndividualRegister(userInfo);
                    raceRegisterVm.ApplyFee = infos.ApplyFee;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var raceRegistView = new IndividualRegisterView(raceRegisterVm)
                                {
                                    Owner = Application.Current.MainWindow,
                                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                                };
                            raceRegistView.ShowDialog();
                        }));
                }
                else
                {
                    ResDescription = "获取个人报名信息异常！";
                }
            }
            else if (respHeader.Code == (int)ResponseCode.RaceGoldNotEnough)
            {
                Loger.Info("(Race)Submit Race Register Failed: Gold is not enugh");
                CommonFunction.Recharge();
            }
            else
            {
                var rpcResp = new RpcRespone<RpcError>();
                rpcResp.Deserialize(ref bytes);
                ResDescription = rpcResp.Body.ErrorMsg;
                Loger.ErrorFormat("(Race)Race Register Resp Exception. {0}", rpcResp.Body.ErrorMsg);
            }
        }

        private IndividualRegisterViewModel ConvertToIndividualRegister(UserInfo userInfo)
        {
            IndividualRegisterViewModel raceRegisterVm = new IndividualRegisterViewModel()
            {
                RaceId = RaceData.RaceId,
                NickName = userInfo.UserName,
                AvatarId = userInfo.AvatarId,
                Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(userInfo.AvatarId)
            };
            return raceRegisterVm;
        }

        
        /// <summary>
        /// 异常处理
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Only logs. Callers that also need to clear Busy use OnAllRaceExceptionAction.
            Loger.ErrorFormat("(Race)Whole Race Model Action Exception. {0}", message);
        }

        private void OnAllRaceExceptionAction(string message)
        {
            // Clearing Busy lets FetchMoreDataInvoke and later list requests run again after a
            // failed page.
            Busy = false;
            OnExceptionAction(message);
        }

        /// <summary>
        /// 切换工作空间
        /// </summary>
        /// <param name="workSpaceName"></param>
        private void ChangeWorkSpace(string workSpaceName)
        {
            // The message is sent before Release, so listeners receive it while this view model
            // still holds its data. Release then clears the lists, the filters and the timer.
            Messenger.Default.Send(workSpaceName, "ChangeRaceWorkSpace");
            Release();
        }

        private ObservableCollection<BasicModel> ParseStr(string tempStr)
        {
            // Null or empty input returns null rather than an empty list.
            if (string.IsNullOrEmpty(tempStr))
            {
                return null;
            }

            var model = new ObservableCollection<BasicModel>();
            var tempBasic = new BasicModel
            {
                ModelId = -1,
                ModelName = "---请选择---"
            };
            model.Add(tempBasic);

            // Input is comma-separated id:name pairs. Example: "0:No,1:Yes" gives the placeholder
            // (-1), then (0, No) and (1, Yes). A piece with no colon throws on tempArray[1], and a
            // non-numeric id makes int.Parse throw.
            var tempList = tempStr.Split(',');
            foreach (var s in tempList)
            {
                var tempArray = s.Split(':');
                var basicModel = new BasicModel();
                basicModel.ModelId = int.Parse(tempArray[0]);
                basicModel.ModelName = tempArray[1];
                model.Add(basicModel);
            }
            return model;
        }

        /// <summary>
        /// 刷新倒计时定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRefreshCountDownTick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while the list is walked and restarted in finally, so ticks
                // do not overlap and the countdown keeps running after an exception.
                _dispatcherTimer.Stop();

                // 遍历赛事列表，如果为 CountDown 模式则倒计时
                for (var i = 0; i < AllRaceModelList.Count; i++)
                {
                    // Only countdown races still above zero are lowered, by one second each tick.
                    // Example: 00:00:02 becomes 00:00:01, then 00:00:00, and then stays there. A
                    // value of 00:00:00.5 drops to -00:00:00.5 once and then stops.
                    if (AllRaceModelList[i].TimeModel == ShowTimeModel.CountDown && TimeSpan.Compare(AllRaceModelList[i].TimeDifference, _minTimeSpan) > 0)
                    {
                        TimeSpan tempTimeSpan =  AllRaceModelList[i].TimeDifference.Add(new TimeSpan(0,0,0,-1));
                       AllRaceModelList[i].TimeDifference = tempTimeSpan;
                    }
                }
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
            finally
            {
                // 倒计时定时器
                _dispatcherTimer.Start();
            }
        }
        #endregion
    }
}
