/*
 * Lists the signed-in player's match schedules. Refresh clears the view state and asks the race
 * service for the player's schedules. The reply callback parses the answer and, on the UI
 * dispatcher, fills a master list and a filter list of distinct tournaments headed by a -1 entry
 * for all races. Choosing a filter entry rebuilds the shown list from the master list and selects
 * its first item. That selection writes the race id into the shared RaceData and refreshes the
 * details view model. The report command stores the chosen item in RaceData and opens a modal
 * window, and service errors and non-success replies are only logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.Race.Views;
using FenneNia.Resources;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// Meets the workspace contract through Name, Refresh, Release and ClearUp, and both Release
    /// and ClearUp do nothing but clear the view data.
    /// </summary>
    public class MyRaceViewModel:BindableBase,FenneNia.Infrastructure.Interfaces.IWorkSpace
    {
        /// <summary>
        /// Created in the constructor, so every instance uses its own MyRaceService.
        /// </summary>
        private readonly IMyRaceService _myRaceService;
        public MyRaceViewModel()
        {
            _myRaceService=new MyRaceService();
            ViewReportCommand = new RelayCommand<MyRaceItemModel>(ViewReportInvoke);
            RefreshMyAllRaceCmd = new RelayCommand(RefreshMyAllRaceInvoke);
        }

        #region Private Field
        private MyWholeRaceViewModel _selectedMyRaceViewModel;
        private MyRaceItemModel _selectedMyRaceItemModel;
        private RaceDetailsViewModel _showRaceDetailsVm;
        /// <summary>
        /// Master list of every schedule from the last reply; it is filled only by InitViewData and
        /// emptied only by ClearViewData.
        /// </summary>
        private List<MyRaceItemModel> _myAllRaceItemList;

        /// <summary>
        /// The items shown for the current filter, taken from the master list.
        /// </summary>
        private List<MyRaceItemModel> _myRaceItemList;
        /// <summary>
        /// Index 0 is the all-races entry with RaceId -1, followed by one entry per distinct
        /// MatchId in reply order.
        /// </summary>
        private ObservableCollection<MyWholeRaceViewModel> _raceNameList;
        private bool _isNoRace;
        private bool _isWholeRace;
        #endregion

        #region Field Property

        /// <summary>
        /// 点击查看战报按钮
        /// </summary>
        public ICommand ViewReportCommand { get; set; }

        public ICommand RefreshMyAllRaceCmd { get; set; }
        #endregion

        #region Property
        public string Name { get { return "我的比赛"; } }
        /// <summary>
        /// 所有显示的比赛列表
        /// </summary>
        public List<MyRaceItemModel> MyRaceItemList
        {
            get { return _myRaceItemList ?? (_myRaceItemList = new List<MyRaceItemModel>()); }
            set
            {
                _myRaceItemList = value;
                OnPropertyChanged(() => MyRaceItemList);
            }
        }

        /// <summary>
        /// 所有的比赛数据
        /// </summary>
        public List<MyRaceItemModel> MyAllRaceItemList
        {
            get { return _myAllRaceItemList ?? (_myAllRaceItemList = new List<MyRaceItemModel>()); }
            set
            {
                _myAllRaceItemList = value;
                OnPropertyChanged(() => MyAllRaceItemList);
            }
        }

        /// <summary>
        /// 比赛名称列表
        /// </summary>
        public ObservableCollection<MyWholeRaceViewModel> RaceNameList
        {
            get{return _raceNameList??(_raceNameList=new ObservableCollection<MyWholeRaceViewModel>());}
            set
            {
                if (_raceNameList == value) 
                    return;
                _raceNameList = value;
                OnPropertyChanged(()=>RaceNameList);
            }
        }

        /// <summary>
        /// 当前选取比赛
        /// </summary>
        public MyWholeRaceViewModel SelectedMyRaceViewModel
        {
            get{return _selectedMyRaceViewModel; }
            set
            {
                // Reselecting the same entry returns early, so the shown list and the item
                // selection are not rebuilt.
                if (_selectedMyRaceViewModel == value) 
                    return;
                _selectedMyRaceViewModel = value;
                OnPropertyChanged(() => SelectedMyRaceViewModel);
                // -1 means no filter, so a null selection and the all-races entry both make
                // ChangeRaceSchedule show every item.
                var raceId = -1L;
                if (_selectedMyRaceViewModel != null)
                    raceId = _selectedMyRaceViewModel.RaceId;
                ChangeRaceSchedule(raceId);
            }
        }

        /// <summary>
        /// 当前选取的赛程
        /// </summary>
        public MyRaceItemModel SelectedMyRaceItemModel
        {
            get { return _selectedMyRaceItemModel; }
            set
            {
                // There is no equality check here, so setting the same item again still reruns
                // RefreshRaceDetails.
                _selectedMyRaceItemModel = value;
                OnPropertyChanged(() => SelectedMyRaceItemModel);
                RefreshRaceDetails();
            }
        }

        /// <summary>
        /// 比赛详情
        /// </summary>
        public RaceDetailsViewModel ShowRaceDetailsVm
        {
            get { return _showRaceDetailsVm??(_showRaceDetailsVm=new RaceDetailsViewModel()); }
            set
            {
                _showRaceDetailsVm = value;
                OnPropertyChanged(()=>ShowRaceDetailsVm);
            }
        }

        /// <summary>
        /// 无比赛 布局显示
        /// </summary>
        public bool IsNoRace
        {
            get { return _isNoRace; }
            set
            {
                _isNoRace = value;
                OnPropertyChanged(()=>IsNoRace);
            }
        }

        /// <summary>
        /// 有比赛 布局显示
        /// </summary>
        public bool IsWholeRace
        {
            get { return _isWholeRace; }
            set
            {
                _isWholeRace = value;
                OnPropertyChanged(()=>IsWholeRace);
            }
        }

        /// <summary>
        /// Release must run first because the load path only appends, so without it a second
        /// refresh would duplicate every schedule and filter entry.
        /// </summary>
        public void Refresh()
        {
            Release();
            InitMyWholeRaceData();
        }

        public void Release()
        {
            ClearViewData();
        }

        public  void ClearUp()
        {
            Release();
        }
        #endregion

        #region Private Action
        private void RefreshRaceDetails()
        {
            // A null selection leaves RaceData and the details view as they were.
            if (SelectedMyRaceItemModel == null) 
                return;
            // The details refresh takes no arguments, so the selection is passed on through the
            // shared RaceData written first.
            RaceData.HomeViewName = "我的比赛";
            RaceData.RaceId = SelectedMyRaceItemModel.RaceId;
            ShowRaceDetailsVm.Refresh();
        }

        /// <summary>
        /// 查看战报
        /// </summary>
        /// <param name="raceModel"></param>
        private void ViewReportInvoke(MyRaceItemModel raceModel)
        {
            // The chosen item reaches the report window through the shared RaceData, which is set
            // before the window is created.
            RaceData.SelectMyRaceStageModel = raceModel;
            MyRaceStageView view=new MyRaceStageView();
            view.Owner = Application.Current.MainWindow;
            view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until the window closes, and Owner with CenterOwner keeps the
            // window centred over the main window.
            view.ShowDialog();
        }
        /// <summary>
        /// 刷新所有赛程
        /// </summary>
        private void RefreshMyAllRaceInvoke()
        {
            Refresh();
        }

        private void InitMyWholeRaceData()
        {
            try
            {
                // Errors reported through the service callback and exceptions thrown while
                // starting the request both end in OnExceptionAction, which only logs them.
                _myRaceService.GetMyWholeRaceList(RaceData.Player.Uid, ex => { OnExceptionAction(ex.Message); },
                    GetMyWholeRaceRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 获取我的比赛回调
        /// </summary>
        /// <param name="bytes"></param>
        private void GetMyWholeRaceRespAction(byte[] bytes)
        {
            // The header is read from a fixed slice of the buffer and decides which body type to
            // parse, and the full buffer is then parsed as the expected response or as an
            // RpcError.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            // Only code 200 counts as success, and every other code is logged through the error
            // branch.
            if (header.Code == 200)
            {
                var response = new RpcRespone<GetMyWholeRaceResp>();
                response.Deserialize(ref bytes);
                var body = response.Body;
              
                // A missing or empty schedule list shows the no-race layout and leaves the lists
                // that Refresh already cleared empty.
                if(body==null||body.CountTimeAndMatch==null||body.CountTimeAndMatch.ScheduleList==null||body.CountTimeAndMatch.ScheduleList.Count==0)
                {
                    IsNoRace = true;
                    IsWholeRace = false;
                    return;
                }
                // Dispatcher.Invoke runs InitViewData on the UI thread and blocks this callback
                // until the lists are filled.
                Application.Current.Dispatcher.Invoke(() => { InitViewData(body); });
                return;
            }
            var error = new RpcRespone<RpcError>();
            error.Deserialize(ref bytes);
            FenneNia.Infrastructure.LogerHepler.Loger.ErrorFormat("(Race)Get My Whole Race Model Failed. {0}", error.Body.ErrorMsg);
        }

        private void InitViewData(GetMyWholeRaceResp races)
        {
            ClearViewData();
            IsNoRace = false;
            IsWholeRace = true;
            // The all-races entry is added first so that it sits at index 0, which is then
            // selected.
            RaceNameList.Add(new MyWholeRaceViewModel{RaceId = -1,RaceName = "所有比赛" });
            foreach (var schedule in races.CountTimeAndMatch.ScheduleList)
            {
                MyAllRaceItemList.Add(ConvertToMyRaceItem(schedule));
                var schedule1 = schedule;
                // A filter entry is added only for a MatchId not seen yet, so schedules with
                // MatchIds 5, 5 and 8 give entries -1, 5 and 8.
                if (RaceNameList.All(model => model.RaceId != schedule1.MatchId))
                {
                    RaceNameList.Add(new MyWholeRaceViewModel{RaceId = schedule.MatchId,RaceName = schedule.MatchName });
                }
            }
            // This goes through the setter, which calls ChangeRaceSchedule(-1) to show all items
            // and select the first one.
            SelectedMyRaceViewModel = RaceNameList[0];
        }

        /// <summary>
        /// The selected entry is not reset, but the next load selects a newly created entry object,
        /// so the setter still fires.
        /// </summary>
        private void ClearViewData()
        {
            IsNoRace = false;
            IsWholeRace = false;
            MyAllRaceItemList.Clear();
            MyRaceItemList.Clear();
            RaceNameList.Clear();
           
        }

        /// <summary>
        /// Team A is taken as the player's team and team B as the opponent, and the score text puts
        /// A's score first, so scores 2 and 1 give "2 : 1".
        /// </summary>
        private MyRaceItemModel ConvertToMyRaceItem(MyRaceScheduleInfo scheduleInfo)
        {
            var model = new MyRaceItemModel
            {
                RaceId = scheduleInfo.MatchId,
                GameId = (EnumGameType) scheduleInfo.GameId,
                RaceName = scheduleInfo.MatchName,
                StageId = scheduleInfo.AgendaId,
                StageName = scheduleInfo.MatchStage,
                RaceStatus = scheduleInfo.Status,
                RiseStatus = scheduleInfo.MyTeamIsWin,
                RaceEndTime = scheduleInfo.BeginDate
            };
            // Without both teams, the result, team ids, names and logos stay unset.
            if (scheduleInfo.JoinMatchTeamA != null && scheduleInfo.JoinMatchTeamB != null)
            {
                model.RaceResule = string.Format("{0} : {1}", scheduleInfo.JoinMatchTeamA.TeamScore,
                    scheduleInfo.JoinMatchTeamB.TeamScore);
                model.MyTeamId = scheduleInfo.JoinMatchTeamA.TeamId;
                model.MyTeamName = scheduleInfo.JoinMatchTeamA.TeamName;
                model.EnemyTeamId = scheduleInfo.JoinMatchTeamB.TeamId;
                model.EnemyTeamName = scheduleInfo.JoinMatchTeamB.TeamName;
                // LOL logos come straight from Avatar, NBA logos are looked up by AvatarId, and
                // other games get no logo.
                if (model.GameId == EnumGameType.Game_LOL)
                {
                    model.MyTeamLogo = scheduleInfo.JoinMatchTeamA.Avatar;
                    model.EnemyTeamLogo = scheduleInfo.JoinMatchTeamB.Avatar;
                }
                else if(model.GameId==EnumGameType.Game_NBA)
                {
                    model.MyTeamLogo = PlayerAvatarConverter.GetAvatarByAvatarId(scheduleInfo.JoinMatchTeamA.AvatarId);
                    // For NBA the enemy logo is set unless RiseStatus, which comes from
                    // MyTeamIsWin, is 1, a direct advance.
                    if (model.RiseStatus != 1)
                    {
                        model.EnemyTeamLogo = PlayerAvatarConverter.GetAvatarByAvatarId(scheduleInfo.JoinMatchTeamB.AvatarId);
                    }
                }
            }
            return model;
        }
        private void ChangeRaceSchedule(long raceId)
        {
            
            MyRaceItemList.Clear();
            // A new list is assigned so that the setter raises the change, so raceId 8 keeps only
            // the items whose RaceId is 8.
            MyRaceItemList = raceId == -1
                ? MyAllRaceItemList.ToList()
                : MyAllRaceItemList.Where(r => r.RaceId == raceId).ToList();
            // An empty result keeps the previous selected item and its details.
            if (MyRaceItemList.Count > 0)
            {
               SelectedMyRaceItemModel = MyRaceItemList[0]; 
            }
        }

        private void OnExceptionAction(string message)
        {
            FenneNia.Infrastructure.LogerHepler.Loger.ErrorFormat("(Race)My Whole Race Model Action Exception. {0}", message);
        }

        #endregion
    }

    /// <summary>
    /// A filter entry that pairs a tournament id with its display name, where RaceId -1 marks the
    /// all-races entry.
    /// </summary>
    public class MyWholeRaceViewModel
    {
        public long RaceId{get;set;}
        public string RaceName{get;set;}
    }

}
