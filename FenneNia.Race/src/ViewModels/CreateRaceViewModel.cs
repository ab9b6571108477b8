/*
 * Drives a three-step wizard for creating a race: tournament info, sign-up settings and match
 * schedule, each backed by its own sub view model. Refresh builds placeholder steps, then asks
 * CreateRaceService for the option lists. When the reply arrives, those lists are parsed, new sub
 * view models are built from them and the steps are rebuilt around them. NextStep and CallBack
 * move _currentStep through Steps and toggle the three Is*View flags that pick the visible view;
 * reaching the last step builds the schedule model from the chosen team count and match count.
 * Completed validates, asks the user to confirm the coin cost and sends the create request, whose
 * reply is handled in SubmitCreateRaceRespAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.UI.Controls;
using FenneNia.Infrastructure.Messaging;

namespace FenneNia.Race.ViewModels
{
    public class CreateRaceViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// Marker text in a schedule row's RaceDate that means the match starts a set interval
        /// after the previous round rather than at a fixed time; ConvertEveryTime and
        /// GetIntervalTime both test for it.
        /// </summary>
        private const string LatterTimeString = "上轮比赛后";
        
        /// <summary>
        /// Option lists parsed from the server config by ParseStr, each mapping an option key to
        /// its display text. The getters below create an empty dictionary when the field is null,
        /// so a ParseStr result of null reads back as empty.
        /// </summary>
        private Dictionary<string, string> _lstRaceBonus;
        private Dictionary<string, string> _lstRaceType;
        private Dictionary<string, string> _lstTeamNumber;
        private Dictionary<string, string> _lstRaceSession;
        private Dictionary<string, string> _lstRaceMatchMode;
        private Dictionary<string, string> _lstSignUpMethod;
        private Dictionary<string, string> _lstBonusDistribution;
        private Dictionary<string, string> _lstFeeType;
        private Dictionary<string, string> _lstIntervalTime;

        /// <summary>
        /// Sub view models for the three steps; all three are replaced when the config reply
        /// arrives, and the time model is replaced again whenever the last step is reached.
        /// </summary>
        private CreateRaceInfoViewModel _raceInfoVm;
        private CreateRaceSignupViewModel _raceSignupVm;
        private CreateRaceTimeViewModel _raceTimeVm;

        /// <summary>
        /// NextControl sets exactly one of these to choose which step view is visible.
        /// </summary>
        private bool _isRaceInfoView;
        private bool _isRaceSignupView;
        private bool _isRaceTimeView;

        private readonly CreateRaceService _createRaceService;

        /// <summary>
        /// Step currently shown; NextStep and CallBack read its StepIndex to find its neighbours
        /// and to tell whether the last step is reached.
        /// </summary>
        private CreateStep _currentStep;
        private ObservableCollection<CreateStep> _steps;

        /// <summary>
        /// Button flags: IsCompleted true and IsNext false on the last step, the reverse everywhere
        /// else.
        /// </summary>
        private bool _isCompleted;
        private bool _isNext;

        /// <summary>
        /// Starts on the info view; Steps and the option lists stay empty until Refresh runs.
        /// </summary>
        public CreateRaceViewModel()
        {
            NextStepCmd = new RelayCommand(NextStep);
            CallBackCmd = new RelayCommand(CallBack);
            CompletedCmd = new RelayCommand(Completed);

            _createRaceService = new CreateRaceService();

            IsRaceInfoView = true;
            IsRaceSignupView = false;
            IsRaceTimeView = false;
        }
        public ICommand NextStepCmd { get; set; }
        public ICommand CallBackCmd { get; set; }
        public ICommand CompletedCmd { get; set; }
        public Dictionary<string, string> LstBonusDistribution
        {
            get { return _lstBonusDistribution ?? (_lstBonusDistribution = new Dictionary<string, string>()); }
            set
            {
                _lstBonusDistribution = value;
                OnPropertyChanged(() => LstBonusDistribution);
            }
        }
        public Dictionary<string, string> LstRaceMatchMode
        {
            get { return _lstRaceMatchMode ?? (_lstRaceMatchMode = new Dictionary<string, string>()); }
            set
            {
                _lstRaceMatchMode = value;
                OnPropertyChanged(() => LstRaceMatchMode);
            }
        }
        public Dictionary<string, string> LstRaceBonus
        {
            get { return _lstRaceBonus ?? (_lstRaceBonus = new Dictionary<string, string>()); }
            set
            {
                _lstRaceBonus = value;
                OnPropertyChanged(() => LstRaceBonus);
            }
        }
        public Dictionary<string, string> LstRaceSession
        {
            get { return _lstRaceSession ?? (_lstRaceSession = new Dictionary<string, string>()); }
            set
            {
                _lstRaceSession = value;
                OnPropertyChanged(() => LstRaceSession);
            }
        }
        public Dictionary<string, string> LstRaceType
        {
            get { return _lstRaceType ?? (_lstRaceType = new Dictionary<string, string>()); }
            set
            {
                _lstRaceType = value;
                OnPropertyChanged(() => LstRaceType);
            }
        }
        public Dictionary<string, string> LstSignUpMethod
        {
            get { return _lstSignUpMethod ?? (_lstSignUpMethod = new Dictionary<string, string>()); }
            set
            {
                _lstSignUpMethod = value;
                OnPropertyChanged(() => LstSignUpMethod);
            }
        }
        public Dictionary<string, string> LstTeamNumber
        {
            get { return _lstTeamNumber ?? (_lstTeamNumber = new Dictionary<string, string>()); }
            set
            {
                _lstTeamNumber = value;
                OnPropertyChanged(() => LstTeamNumber);
            }
        }
        public ObservableCollection<CreateStep> Steps
        {
            get { return _steps ?? (_steps = new ObservableCollection<CreateStep>()); }
            set
            {
                _steps = value;
                OnPropertyChanged(() => Steps);
            }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            set
            {
                _isCompleted = value;
                OnPropertyChanged(() => IsCompleted);
            }
        }
        public bool IsNext
        {
            get { return _isNext; }
            set
            {
                _isNext = value;
                OnPropertyChanged(() => IsNext);

            }
        }

        public string Name
        {
            get { return "创建赛事"; }
        }

        public bool IsRaceInfoView
        {
            get { return _isRaceInfoView; }
            set
            {
                _isRaceInfoView = value;
                OnPropertyChanged(() => IsRaceInfoView);
            }
        }
        public bool IsRaceSignupView
        {
            get { return _isRaceSignupView; }
            set
            {
                _isRaceSignupView = value;
                OnPropertyChanged(() => IsRaceSignupView);
            }
        }
        public bool IsRaceTimeView
        {
            get { return _isRaceTimeView; }
            set
            {
                _isRaceTimeView = value;
                OnPropertyChanged(() => IsRaceTimeView);
            }
        }
        public Dictionary<string, string> LstFeeType
        {
            get { return _lstFeeType ?? (_lstFeeType = new Dictionary<string, string>()); }
            set
            {
                _lstFeeType = value;
                OnPropertyChanged(() => LstFeeType);
            }
        }
        public Dictionary<string, string> LstIntervalTime
        {
            get { return _lstIntervalTime ?? (_lstIntervalTime = new Dictionary<string, string>()); }
            set
            {
                _lstIntervalTime = value;
                OnPropertyChanged(() => LstIntervalTime);
            }
        }

        private bool _isPass;
        public bool IsPass
        {
            get { return _isPass; }
            set { SetProperty(ref _isPass, value); }
        }
        public CreateRaceInfoViewModel RaceInfoVm
        {
            // Placeholder built with empty team dictionaries so bindings and InitUi have a model
            // before the config reply replaces it.
            get { return _raceInfoVm ?? (_raceInfoVm = new CreateRaceInfoViewModel(new Dictionary<string, string>(), new Dictionary<string, string>())); }
            set
            {
                _raceInfoVm = value;
                OnPropertyChanged(() => RaceInfoVm);
            }
        }
        public CreateRaceSignupViewModel RaceSignupVm
        {
            get { return _raceSignupVm ?? (_raceSignupVm = new CreateRaceSignupViewModel()); }
            set
            {
                _raceSignupVm = value;
                OnPropertyChanged(() => RaceSignupVm);
            }
        }
        public CreateRaceTimeViewModel RaceTimeVm
        {
            // Placeholder with a team count, round count and match count of zero; NextStep builds
            // the real one when the last step is reached.
            get { return _raceTimeVm ?? (_raceTimeVm = new CreateRaceTimeViewModel(0, 0, 0)); }
            set
            {
                _raceTimeVm = value;
                OnPropertyChanged(() => RaceTimeVm);
            }
        }

        /// <summary>
        /// Entry point that loads the wizard: the steps are first built around the placeholder
        /// models, then rebuilt once the config reply comes back.
        /// </summary>
        public void Refresh()
        {
            Init();
        }

        /// <summary>
        /// Lets each sub view model release its own resources on the UI thread; the models
        /// themselves stay assigned.
        /// </summary>
        public void Release()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                RaceInfoVm.ReleaseViewModel();
                RaceSignupVm.ReleaseViewModel();
                RaceTimeVm.ReleaseViewModel();
                
            });
        }

        /// <summary>
        /// Drops the sub view models and empties every option list and the step list on the UI
        /// thread. Reading a sub view model afterwards makes a fresh placeholder through its
        /// getter.
        /// </summary>
        public void ClearUp()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                RaceSignupVm = null;
                RaceTimeVm = null;
                RaceInfoVm = null;

                LstRaceBonus.Clear();
                LstBonusDistribution.Clear();
                LstFeeType.Clear();
                LstIntervalTime.Clear();
                LstRaceMatchMode.Clear();
                LstRaceSession.Clear();
                LstRaceType.Clear();
                LstSignUpMethod.Clear();
                LstTeamNumber.Clear();

                Steps.Clear();
            });
        }

        /// <summary>
        /// Runs on the UI thread because it changes bound properties and the Steps collection.
        /// GetConfigs only starts the request; the reply arrives later in GetRaceConfigRespAction.
        /// </summary>
        private void Init()
        {

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                IsCompleted = false;
                IsNext = true;
                
                InitUi();
                GetRaceConfig();
            });
        }


        /// <summary>
        /// Validates the schedule through RaceTimeVm itself, because the last entry in Steps still
        /// holds the model that existed when the steps were built.
        /// </summary>
        private void CreateRace()
        {
            if (!ValidationDataEx(RaceTimeVm))
            {
                return;
            }
            // Dispatcher.Invoke is synchronous, so msgResult holds the user's answer before the
            // check below; any answer but OK cancels.
            MetroMessageBoxResult msgResult = MetroMessageBoxResult.Cancel;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                msgResult = MetroMessageBox.Show("创建此赛事需要花费您" + RaceInfoVm.CurrentRaceBonus + "金币是否继续创建？",
                   MetroMessageBoxButton.OKCancel);
            });

            if (msgResult != MetroMessageBoxResult.OK)
            {
                return;
            }

            // Any failing conversion, such as a non-numeric selection, or an empty sign-up method
            // list is caught below, logged and reported to the user.
            try
            {
                int gameTypeId = Convert.ToInt32(RaceInfoVm.CurrentRaceProject);
                int areaId = Convert.ToInt32(RaceSignupVm.CurrentArea);
                long uid = RaceData.Player.Uid;
                int matchModel = Convert.ToInt32(RaceInfoVm.CurrentRaceType);
                string matchName = RaceInfoVm.RaceName;
                string matchPwd = RaceInfoVm.RacePassword;
                byte contestType = Convert.ToByte(RaceSignupVm.CurrentContestType);
                byte allotWealthSet = Convert.ToByte(RaceSignupVm.CurrentWealthSet);
                double wealthSet = Convert.ToDouble(RaceInfoVm.CurrentRaceBonus);
                string signUpBeginTime = ConvertDateTime(RaceSignupVm.RaceStartTime);
                string signUpEndTime = ConvertDateTime(RaceSignupVm.RaceEndTime);
                // The enroll type is the first key of the sign-up method list rather than a value
                // the user picks.
                int enrollType = Convert.ToInt32(LstSignUpMethod.Keys.First());
                int enrollTeam = Convert.ToInt32(RaceInfoVm.CurrentTeamNum);
                int boCount = Convert.ToInt32(RaceSignupVm.CurrentBoCount);
                int intervalTime = Convert.ToInt32(RaceTimeVm.CurrentInterval);
                int enrollFeeType = Convert.ToInt32(RaceInfoVm.CurrentRaceFeeType);
                List<MatchAgenda> matchAgenda = ConvertEveryTime(RaceTimeVm.EveryTimeCollection);

                // The service gets two callbacks: one logs a transport exception, the other
                // handles the reply packet.
                _createRaceService.CreateRace(gameTypeId, areaId, uid, matchModel, matchName, matchPwd,
                    contestType, allotWealthSet, wealthSet, signUpBeginTime, signUpEndTime, enrollType,
                    enrollTeam, boCount, intervalTime, enrollFeeType, matchAgenda,
                    ex => OnExceptionAction(ex.Message, "Create Race"), SubmitCreateRaceRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message, "Create Race");
                ShowMessages("赛事创建失败，" + ex.Message + "。");
            }
        }

        /// <summary>
        /// Slices the fixed-size header out of the packet with BytesReader.ReadBuffer and branches
        /// on its code. 200 returns to the race management workspace and reports success, and 403
        /// shows a fixed message. Anything else decodes the body as an RpcError, logs it and shows
        /// its text.
        /// </summary>
        private void SubmitCreateRaceRespAction(byte[] bytes)
        {
            var headerBuf = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var headerResp = new RespHeader();
            headerResp.Deserialize(ref headerBuf);

            if (headerResp.Code == 200)
            {
                // Asks the host to switch workspace through the messenger, using the
                // ChangeRaceWorkSpace token.
                Messenger.Default.Send<string>("赛事管理", "ChangeRaceWorkSpace");
                ShowMessages("赛事创建成功！");
            }
            else if (headerResp.Code == 403)
            {
                ShowMessages("您的平台币余额已不足！");
            }
            else
            {
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);

                Loger.ErrorFormat("(Race)Submit Create Race Resp Error. {0}", resp.Body.ErrorMsg);
                ShowMessages("赛事创建失败，" + resp.Body.ErrorMsg + "。");
            }
        }

        /// <summary>
        /// The config request always uses game type id 1; failures are only logged, leaving the
        /// placeholder steps in place.
        /// </summary>
        private void GetRaceConfig()
        {
            try
            {
                const int gameTypeId = 1;
                _createRaceService.GetConfigs(gameTypeId,
                    ex => OnExceptionAction(ex.Message, "Get Race Configs"), GetRaceConfigRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message, "Get Race Configs");
            }
        }
        /// <summary>
        /// On code 200 it decodes the body and returns without a message if the body or any of its
        /// area, game or match-box parts is null, so the wizard keeps its placeholders.
        /// </summary>
        private void GetRaceConfigRespAction(byte[] bytes)
        {
            var buf = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var headerResp = new RespHeader();
            headerResp.Deserialize(ref buf);
            if (headerResp.Code == 200)
            {
                var resp = new RpcRespone<GetRaceConfigsResp>();
                resp.Deserialize(ref bytes);
                var getRaceConfigsResp = resp.Body;
                if (getRaceConfigsResp == null || getRaceConfigsResp.AreaInfos == null ||
                    getRaceConfigsResp.GameInfos == null || getRaceConfigsResp.CreateMatchBox == null)
                {
                    return;
                }
                var matchBox = getRaceConfigsResp.CreateMatchBox;
                var areaInfo = getRaceConfigsResp.AreaInfos;
                var gameInfo = getRaceConfigsResp.GameInfos;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Steps must be emptied here because InitUi runs again at the end and only
                    // appends; without the Clear the list would hold six steps. _currentStep is
                    // reset because InitUi sets it anew.
                    _currentStep = null;
                    Steps.Clear();
                    // Each match-box field is a comma-separated key:value string; a null or empty
                    // field leaves its list empty through the getter.
                    LstBonusDistribution = ParseStr(matchBox.AllotWealthSet);
                    LstRaceMatchMode = ParseStr(matchBox.ContestType);
                    LstRaceBonus = ParseStr(matchBox.WealthSet);
                    LstRaceType = ParseStr(matchBox.MatchModel);
                    LstRaceSession = ParseStr(matchBox.BoCount);
                    LstSignUpMethod = ParseStr(matchBox.EnrollType);
                    LstIntervalTime = ParseStr(matchBox.JuIntervalTime);
                    LstTeamNumber = ParseStr(matchBox.EnrollTeam1);
                    LstFeeType = ParseStr(matchBox.EnrollFeeType);


                    // The info model gets both raw team-count lists straight from ParseStr, so
                    // either may be null. Its other dictionaries come through the getters and are
                    // never null.
                    RaceInfoVm = new CreateRaceInfoViewModel(ParseStr(matchBox.EnrollTeam1), ParseStr(matchBox.EnrollTeam2))
                    {
                        DicRaceBonus = LstRaceBonus,
                        DicRaceFeeType = LstFeeType,
                        DicTeamNumber = LstTeamNumber,
                        DicRaceType = LstRaceType,
                        DicRaceProject = ConvertGameInfo(gameInfo)
                    };
                    RaceSignupVm = new CreateRaceSignupViewModel
                    {
                        DicWealthSet = LstBonusDistribution,
                        DicContestType = LstRaceMatchMode,
                        DictionaryArea = InitArea(areaInfo, gameInfo),
                        DicBoCount = LstRaceSession,
                        DicArea = ConvertAreaInfo(areaInfo)
                    };
                    RaceSignupVm.Init();

                    // Init is called only after the initializer has assigned all the dictionaries,
                    // and after the new RaceSignupVm exists, so the game id it pushes reaches that
                    // view model and picks its areas.
                    RaceInfoVm.Init();

                    // Rebuilds the steps so each CreateStep points at the new sub view models
                    // instead of the placeholders, and shows the first view again.
                    InitUi();
                });
            }
            else
            {
                // Non-200 replies are only logged; the wizard keeps whatever it already had.
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);

                Loger.Error("(Race)CreateRaceViewModel.GetRaceConfigRespAction(" + resp.Body.ErrorMsg + ")");
            }
        }

        private void Completed()
        {
            CreateRace();
        }

        /// <summary>
        /// Goes back one step. It finds the step whose index is one lower, clears IsPast on the
        /// current step (step 0 always stays past) and shows the earlier view. On step 0 it asks
        /// the host to leave for the race management workspace instead. For example, from step 2 it
        /// moves to step 1 and resets step 2, so the next NextStep opens step 2 again.
        /// </summary>
        private void CallBack()
        {
            CreateStep preCreateStep = null;
            if (_currentStep.StepIndex == 0)
            {
                Messenger.Default.Send<string>("赛事管理","ChangeRaceWorkSpace");   
            }
            foreach (var model in Steps)
            {
                if (_currentStep.StepIndex - model.StepIndex == 1)
                {
                    preCreateStep = model;
                }
                if (_currentStep.StepIndex == model.StepIndex && model.StepIndex != 0)
                {
                    model.IsPast = false;
                }
            }

            if (preCreateStep != null)
            {
                _currentStep = preCreateStep;
                NextControl(_currentStep.StepName);
            }

            // After moving back the current step is no longer the last one, so the buttons return
            // to next-mode.
            if (_currentStep.StepIndex != Steps.Count - 1)
            {
                IsCompleted = false;
                IsNext = true;
            }
        }
        /// <summary>
        /// Walks Steps in order, validating each step's data. A failing step shows its message and
        /// stops the walk. A valid step that is already past is skipped, and the first valid step
        /// not yet past is marked past and shown. At the start step 0 is past, so the first call
        /// validates steps 0 and 1 and opens step 1; the second call validates all three and opens
        /// step 2.
        /// </summary>
        private void NextStep()
        {

            CreateStep nextCreateStep = null;
            foreach (var model in Steps)
            {
                string message = model.RaceData.ValidationData();
                if (String.IsNullOrEmpty(message))
                {
                    if (model.IsPast)
                    {
                        continue;
                    }
                    nextCreateStep = model;
                    model.IsPast = true;
                    NextControl(model.StepName);
                    break;
                }
                ShowMessages(message);
                break;
            }

            if (nextCreateStep != null)
            {
                _currentStep = nextCreateStep;
            }

            // On the last step the schedule model is rebuilt from the current team count, the
            // round count from CalculateCount and the chosen match count. It then takes the
            // interval options and the sign-up end time, so any schedule already entered is
            // replaced.
            if (_currentStep.StepIndex == Steps.Count - 1)
            {
                var count = CalculateCount(Convert.ToInt32(_raceInfoVm.CurrentTeamNum));
                RaceTimeVm = new CreateRaceTimeViewModel(Convert.ToInt32(RaceInfoVm.CurrentTeamNum), count, Convert.ToInt32(RaceSignupVm.CurrentBoCount));
                RaceTimeVm.DicInterval = LstIntervalTime;
                RaceTimeVm.CurrrentEndSignupDateTime = RaceSignupVm.RaceEndTime;
                RaceTimeVm.Init();
                IsCompleted = true;
                IsNext = false;
            }
        }


        /// <summary>
        /// Turns each schedule row into a MatchAgenda. Rows containing LatterTimeString become type
        /// 2, with IntervalTime from GetIntervalTime and BeginTime 0. Other rows become type 1,
        /// with RaceDate parsed to seconds since the epoch and IntervalTime 0. Every row gets the
        /// same match count from the sign-up model.
        /// </summary>
        private List<MatchAgenda> ConvertEveryTime(ObservableCollection<SetRaceInfoModel> timecCollection)
        {
            var lstmatchAgendas = new List<MatchAgenda>();
            foreach (var model in timecCollection)
            {
                int matchAgendaType = model.RaceDate.Contains(LatterTimeString) ? 2 : 1;

                lstmatchAgendas.Add(new MatchAgenda
                {
                    BeginTime = (matchAgendaType == 1) ? Convert.ToDateTime(model.RaceDate).ToSecondsSinceEpoch() : 0,
                    IntervalTime = (matchAgendaType == 2) ? GetIntervalTime(model.RaceDate) : 0,
                    BoCount = Convert.ToInt32(RaceSignupVm.CurrentBoCount),
                    IntervalType = Convert.ToInt32(model.IntervalType),
                    MatchStage = model.Phase,
                   
                });
            }
            return lstmatchAgendas;
        }

        /// <summary>
        /// Builds year-month-day hour:minute:second with no zero padding, so a month of 3 is
        /// written as 3, not 03.
        /// </summary>
        private string ConvertDateTime(System.DateTime dateTime)
        {
            StringBuilder timeStr = new StringBuilder();
            var currentTime = Convert.ToDateTime(dateTime);
            timeStr.Append(currentTime.Year + "-");
            timeStr.Append(currentTime.Month + "-");
            timeStr.Append(currentTime.Day + " ");
            timeStr.Append(currentTime.Hour + ":");
            timeStr.Append(currentTime.Minute + ":");
            timeStr.Append(currentTime.Second);
            return timeStr.ToString();
        }
        /// <summary>
        /// Maps every game id, as a string, to the areas whose GameTypeId matches it. A game with
        /// no areas gets an empty list, and a repeated game id throws on Add. The nested loop runs
        /// games times areas.
        /// </summary>
        private Dictionary<string, List<CreateRaceSignupModel>> InitArea(List<BaseGameArea> lstGameAreas, List<BaseGameInfo> lstGameInfo)
        {
           
                var dicResult = new Dictionary<string, List<CreateRaceSignupModel>>();

                List<CreateRaceSignupModel> lstArea;
                foreach (var item in lstGameInfo)
                {
                    lstArea = new List<CreateRaceSignupModel>();
                    foreach (var item2 in lstGameAreas)
                    {
                        if (item2.GameTypeId == item.GameId)
                        {
                            lstArea.Add(new CreateRaceSignupModel
                            {
                                AreaName = item2.AreaName,
                                GameTypeId = item2.GameTypeId,
                                AreaId = item2.AreaId
                            });
                        }
                    }
                    dicResult.Add(Convert.ToString(item.GameId), lstArea);
                }

                return dicResult;
        }

        /// <summary>
        /// Keys game infos by their id string; a repeated id throws on Add.
        /// </summary>
        private Dictionary<string, BaseGameInfo> ConvertGameInfo(List<BaseGameInfo> gameInfo)
        {
            var dicResult = new Dictionary<string, BaseGameInfo>();

            foreach (var info in gameInfo)
            {
                dicResult.Add(info.GameId.ToString(), info);
            }

            return dicResult;
        }

        /// <summary>
        /// Only the first area is kept; First throws on an empty list.
        /// </summary>
        private Dictionary<string, BaseGameArea> ConvertAreaInfo(List<BaseGameArea> areaInfo)
        {
            var dicResult = new Dictionary<string, BaseGameArea>();

            var modle = areaInfo.First();
            dicResult.Add(modle.AreaId.ToString(), modle);
            return dicResult;
        }

        /// <summary>
        /// Splits "k1:v1,k2:v2" on commas and then on colons into {k1: v1, k2: v2}; text after a
        /// second colon in an item is dropped. Returns null for null or empty input. An item
        /// without a colon, or a repeated key, throws.
        /// </summary>
        private Dictionary<string, string> ParseStr(string tempStr)
        {
            if (String.IsNullOrEmpty(tempStr))
            {
                return null;
            }

            var lstResult=new Dictionary<string,string>();
            var lstTemps = tempStr.Split(',');
            foreach (var item in lstTemps)
            {
                var tempArr = item.Split(':');
                lstResult.Add(tempArr[0],tempArr[1]);
            }
            return lstResult;
        }
        /// <summary>
        /// Shows the model's validation message and returns false, or returns true when the message
        /// is empty.
        /// </summary>
        private bool ValidationDataEx(ICreateRace race)
        {
            string message = string.Empty;
            if (!String.IsNullOrEmpty(message = race.ValidationData()))
            {
                ShowMessages(message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes every CJK ideograph from the text and parses what is left as an int, so the
        /// marker followed by 30 gives 30. Leftover letters or other non-digit text make Convert
        /// throw.
        /// </summary>
        private int GetIntervalTime(string dateTime)
        {
            if (dateTime.Contains(LatterTimeString))
            {
                return Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(dateTime, @"[\u4e00-\u9fa5]", ""));
            }
            return 0;
        }
        /// <summary>
        /// Appends the three steps, tying each to the current sub view model, with only step 0
        /// marked past. It then makes step 0 current and shows its view. It only appends, so Steps
        /// must be empty beforehand to end up with exactly three steps.
        /// </summary>
        private void InitUi()
        {
            _currentStep = new CreateStep
            {
                StepIndex = 0,
                StepDisplayName = "第一步",
                StepName = "CreateRaceInfoView",
                RaceData = RaceInfoVm,
                IsPast = true
            };
            //Steps
            Steps.Add(_currentStep);
            Steps.Add(new CreateStep
            {
                StepIndex = 1,
                StepDisplayName = "第二步",
                StepName = "CreateRaceSignupView",
                RaceData = RaceSignupVm,
                IsPast = false
            });
            Steps.Add(new CreateStep
            {
                StepIndex = 2,
                StepDisplayName = "创建完成",
                StepName = "CreateRaceTimeView",
                RaceData = RaceTimeVm,
                IsPast = false
            });

            
            NextControl(_currentStep.StepName);

        }
        /// <summary>
        /// Marshals the message box onto the UI thread, since it is also called from reply
        /// callbacks.
        /// </summary>
        private void ShowMessages(string message)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                MetroMessageBox.Show(message);
            });
        }
        /// <summary>
        /// Sets exactly one view flag for a known view name; an unknown name leaves the flags
        /// unchanged.
        /// </summary>
        private void NextControl(string viewName)
        {
            switch (viewName)
            {
                case "CreateRaceInfoView":
                    IsRaceInfoView = true;
                    IsRaceSignupView = false;
                    IsRaceTimeView = false;
                    break;
                case "CreateRaceSignupView":
                    IsRaceInfoView = false;
                    IsRaceSignupView = true;
                    IsRaceTimeView = false;
                    break;
                case "CreateRaceTimeView":
                    IsRaceInfoView = false;
                    IsRaceSignupView = false;
                    IsRaceTimeView = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns how many halvings it takes to reach 1, starting from (count + 1) / 2 and adding
        /// one per halving. For 8: 4 becomes 2 with i 2, then 1 with i 3, so it returns 3. For 6: 3
        /// becomes 1 with i 2, so it returns 2. A count of 1 or 2 returns 1.
        /// </summary>
        private int CalculateCount(int count)
        {
            var temp = (count + 1) / 2;
            int i = 1;
            do
            {
                if (temp > 1)
                {
                    i++;
                    temp /= 2;
                }
            } while (temp != 1);
            return i;
        }

        /// <summary>
        /// Logs the exception message under the given operation label; nothing is shown to the
        /// user.
        /// </summary>
        private void OnExceptionAction(string message, string log)
        {
            Loger.ErrorFormat("(Race)" + log + "Exception. {0}", message);
        }
    }
}
