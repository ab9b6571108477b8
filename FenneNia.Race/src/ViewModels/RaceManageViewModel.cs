/*
 * Backs the organiser's tournament list. Refresh empties the list and asks the race manage service
 * for the signed-in player's tournaments. The reply handler parses the response header, turns each
 * returned RaceInfo into a RaceManageModel and appends a final "create" placeholder. Picking an
 * item goes through SelectRaceModel, or RaceManageCommand for the details path. It writes the
 * shared static RaceData fields, sends a workspace-change message and then calls Release, which
 * empties the list and the selection. Other views read RaceData, so RaceId and HomeViewName are
 * written before the message is sent.
 */
using System;
using System.Windows.Input;
using FenneNia.Race.Models;
using FenneNia.Infrastructure.Interfaces;
using System.Collections.ObjectModel;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Services;
using FenneNia.NetCore.Packet;
using FenneNia.Race.Common;
using FenneNia.Domain.Entity.Race;
using FenneNia.Domain.Entity;
using FenneNia.NetCore.Utils;
using System.Windows;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.UI.Controls;


namespace FenneNia.Race.ViewModels
{
    public class RaceManageViewModel : BindableBase,IWorkSpace
    {
        #region Fields

        private bool _busy;
        /// <summary>
        /// Created lazily by the property getter so bindings never see null. Only the response
        /// handler fills it, and only on the UI dispatcher.
        /// </summary>
        private ObservableCollection<RaceManageModel> _raceManageModelList;

        private readonly IRaceManageService _raceManageService;

        private string _resDescription;

        private RaceManageModel _selectRaceModel;

        #endregion Fields

        #region Constructors

        public RaceManageViewModel()
        {
            _busy = false;
            _raceManageService = new RaceManageService();
            // RelayCommand<RaceManageModel> passes the command parameter, the clicked item,
            // straight to RaceManageInvoke.
            this.RaceManageCommand = new RelayCommand<RaceManageModel>(RaceManageInvoke);
            this.FetchMoreDataCommand = new RelayCommand(FetchMoreDataInvoke);
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<RaceManageModel> RaceManageModelList
        {
            // The first read creates an empty collection, so Release and the response handler can
            // call Clear and Add without null checks.
            get { return _raceManageModelList ?? (_raceManageModelList = new ObservableCollection<RaceManageModel>()); }
            set
            {
                // Reference comparison: assigning the same collection instance again raises no
                // change notification.
                if (_raceManageModelList == value)
                {
                   return;
                }

                _raceManageModelList = value;
                OnPropertyChanged(() => RaceManageModelList);
            }
            
        }

        public RaceManageModel SelectRaceModel { 
            get { return _selectRaceModel; }
            set
            {
                // This guard also handles re-entry. ChangeWorkSpace calls Release, which sets this
                // property to null. That nested set stores null without navigating again, because
                // both checks below need a non-null model.
                if (!Equals(_selectRaceModel, value))
                {
                    SetProperty(ref _selectRaceModel, value, "SelectRaceModel");
                    // The placeholder from CreateNewRaceModel has IsCreate true and IsEdit false,
                    // and converted server items have the reverse, so for any one item only one
                    // branch runs.
                    if (this.SelectRaceModel != null && this.SelectRaceModel.IsCreate)
                    {
                        ChangeWorkSpace("创建赛事");
                    }

                    if (this.SelectRaceModel != null && this.SelectRaceModel.IsEdit)
                    {
                        //跳转到详情界面
                        RaceData.HomeViewName = "赛事管理";
                        // HomeViewName and RaceId are written to the shared RaceData before the
                        // message goes out, so whatever handles the details workspace finds them
                        // already set.
                        RaceData.RaceId = this.SelectRaceModel.RaceId;
                        ChangeWorkSpace("赛事详情");
                    }
                }
            }
        }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get { return "赛事管理"; }
        }

        public ICommand RaceManageCommand { get; set; }

        public ICommand FetchMoreDataCommand { get; set; }

        /// <summary>
        /// 是否忙碌中，true，忙碌，false，不忙碌
        /// </summary>
        public bool Busy
        {
            get { return _busy; }
            set
            {
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                _busy = value;
                OnPropertyChanged(() => Busy);
            }
        }

     
        /// <summary>
        /// 响应信息
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                // The message box is queued with BeginInvoke on every assignment, even when
                // SetProperty sees no change. Setting the same text twice shows it twice, and the
                // setter can be used off the UI thread.
                SetProperty(ref _resDescription, value, "ResDescription");
                Application.Current.Dispatcher.BeginInvoke(new Action(() => MetroMessageBox.Show(value)));
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Release runs first so that a second Refresh does not stack the server list and the
            // create tile on top of the old entries.
            Release();
            InitRaceManage();
        }

        /// <summary>
        /// 释放资源集合
        /// </summary>
        public void Release()
        {
            RaceManageModelList.Clear();
            // Assigning null goes through the setter. Both navigation checks need a non-null
            // model, so this never triggers a workspace change.
            SelectRaceModel = null;
        }

        public void ClearUp()
        {
            Release();
        }

        #endregion Public Methods

        #region Private Methods

        private void RaceManageInvoke(RaceManageModel raceInfo)
        {
            //跳转到详情界面
            RaceData.HomeViewName = "赛事管理";
            // Same navigation as selecting an edit item, but taken from the command parameter
            // instead of the selection.
            RaceData.RaceId = raceInfo.RaceId;
            ChangeWorkSpace("赛事详情");
        }

        private void FetchMoreDataInvoke()
        { 
            
        }
        #region 获取赛事管理数据

        private void InitRaceManage()
        {
            try
            {
                // The service takes the player Uid, an error callback and a success callback that
                // gets the raw reply bytes. The catch below only sees exceptions thrown by the
                // call itself.
                _raceManageService.GetRaceManageList(RaceData.Player.Uid, ex => OnExceptionAction(ex.Message), GetRaceManageRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
         
        }

        /// <summary>
        /// 获取赛事管理响应
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRaceManageRespAction(Byte[] bytes)
        {
            // The header is cut from a fixed slice of the reply (arguments 4 and 18) and parsed on
            // its own. The whole buffer is then deserialized again as either the result body or
            // the error body.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();

            header.Deserialize(ref headerBytes);

            // Only code 200 counts as success. Any other code is read as an RpcError, logged and
            // shown to the user, and the list gets only the create placeholder.
            if (header.Code == 200)
            {
                var respone = new RpcRespone<RaceManageResp>();
                respone.Deserialize(ref bytes);

                var races = respone.Body.MatchResults;

                // When MatchResults is null nothing is added, not even the create placeholder.
                if (races == null)
                {
                    return;
                }     
               
                // Invoke runs the additions on the UI thread that owns the bound collection and
                // blocks the caller until they finish.
                Application.Current.Dispatcher.Invoke(
                  () =>
                  {
                      foreach (var r in races)
                      {
                          var model = ConvertToRaceManageModel(r);

                          this.RaceManageModelList.Add(model);
                      }
                      // Added after the server items, so the create tile is always last. For
                      // example, three races give four entries.
                      this.RaceManageModelList.Add(CreateNewRaceModel());
                  });
            }
            else
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);

                Loger.ErrorFormat("(Race)Get Race Manage Failed. {0}", error.Body.ErrorMsg);
                ResDescription = error.Body.ErrorMsg;
                Application.Current.Dispatcher.Invoke(() => this.RaceManageModelList.Add(CreateNewRaceModel()));
            }
        }

        private RaceManageModel ConvertToRaceManageModel(RaceInfo raceInfo)
        { 
            var raceManage = new RaceManageModel();
            raceManage.RaceId = raceInfo.Id;
            raceManage.RaceName = raceInfo.MatchName;
            raceManage.CreateRaceUserId = raceInfo.CreateMatchUserId;
            raceManage.CreateRaceUserName = raceInfo.CreateMatchUserName;
            raceManage.RaceStatus = raceInfo.MatchStatus;
            raceManage.EnrollStatus = raceInfo.EnrollStatus;

            raceManage.SmailImage = raceInfo.SmailImage;
            raceManage.RaceLogo = raceInfo.Logo;
            raceManage.WealthNumber = raceInfo.WealthNumber;
            // DateTime.Parse uses the current culture and throws on text it can't read. Null or
            // empty text leaves the model's default time.
            if (!string.IsNullOrEmpty(raceInfo.EnrollBeginTime))
            {
                raceManage.EnrollBeginTime = DateTime.Parse(raceInfo.EnrollBeginTime);    
            }

            if (!string.IsNullOrEmpty(raceInfo.EnrollEndTime))
            {
                raceManage.EnrollEndTime = DateTime.Parse(raceInfo.EnrollEndTime); 
            }
            
            
            raceManage.EnrollType = raceInfo.EnrollType;
            raceManage.BoCount = raceInfo.BoCount;
            raceManage.RaceModel = raceInfo.MatchModel;
            raceManage.WealthNumberType = raceInfo.WealthNumberType;
            raceManage.EnrollTeamCount = raceInfo.EnrollTeamCount;
            raceManage.EnrollCount = raceInfo.EnrollCount;
            raceManage.RacePwd = raceInfo.MatchPwd;
            raceManage.IsRacePwd = raceInfo.IsMatchPwd;
            raceManage.IsValid = raceInfo.IsValid;
            // These flags route a later selection to the details workspace rather than the create
            // workspace.
            raceManage.IsCreate = false;
            raceManage.IsEdit = true;
            raceManage.ContestType = raceInfo.ContestType;
            return raceManage;
        }

        private RaceManageModel CreateNewRaceModel()
        {
            // Defaults for a new tournament: RaceId -1, BoCount 3, team count "8", fee 1000,
            // RaceModel 1, and both enrolment times set to now. The creator fields come from the
            // signed-in player in RaceData.
            var race = new RaceManageModel
            {
                RaceId = -1,
                CreateRaceUserId = RaceData.Player.Uid,
                CreateRaceUserName = RaceData.Player.UserName,
                EnrollBeginTime = DateTime.Now,
                EnrollEndTime = DateTime.Now,
                BoCount = 3,
                EnrollType = "1",
                EnrollTeamCount = "8",
                WealthNumber = 1000,
                RaceType = "1",
                AgainstMatch = "1",
                IsCreate = true,
                IsEdit = false,
                RaceModel = 1,
                ContestType= 0
            };
            return race;
        }

        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Race)Get Race Manage Model Action Exception. {0}", message);
        }

        private void ChangeWorkSpace(string workSpaceName)
        {
            //向主框架界面发送消息
            Messenger.Default.Send(workSpaceName, "ChangeRaceWorkSpace");
            // Release runs after the message is sent and clears both the list and the selection.
            // The nested null set of SelectRaceModel does not navigate again.
            Release();
        }
        #endregion

        #endregion Private Methods
    }
}
