/*
 * Backs a tournament details workspace: Refresh clears every shown field, sets which buttons are
 * visible from RaceData.HomeViewName, then asks the race details service for the rule record of
 * RaceData.RaceId and copies the reply into bindable properties on the UI thread. The commands
 * then act on that loaded state. The game type picks the rules, registration-check and sign-up
 * dialogs, and IsRacePwd decides whether a password dialog must first set RaceData.CheckRacePwd.
 * Every server reply is a byte buffer whose header status code chooses how the body is read: 200
 * is success, 403 leads to recharge, and anything else is an error message. Failures reported by
 * the services are only logged through OnExceptionAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Services;
using FenneNia.Race.Views;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 已报名赛事详细对阵图ViewModel
    /// </summary>
    public class RaceDetailsViewModel : BindableBase, Infrastructure.Interfaces.IWorkSpace
    {
        /// <summary>
        /// Pack URIs of the background images chosen in ConvertToRaceDetailsRule by game type; any
        /// other game leaves BackGroundImage empty, as Release left it.
        /// </summary>
        private const string LoLPath = "pack://application:,,,/FenneNia.Race;Component/Resources/Images/lol.jpg";
        private const string HearthstonePath = "pack://application:,,,/FenneNia.Race;Component/Resources/Images/hearthstone.jpg";

        /// <summary>
        /// Both services answer through the callbacks passed to each call: an exception callback
        /// that only logs, and a response callback that receives the raw reply bytes.
        /// </summary>
        private readonly IRaceDetailsService _raceDetailsService;
        private readonly IWholeRaceService _wholeRaceService;

        public RaceDetailsViewModel()
        {
            _raceDetailsService = new RaceDetailsService();
            _wholeRaceService = new WholeRaceService();

            // Each command maps to one private handler below; which buttons the user can reach is
            // driven by IsShowViewRegistration, IsShowReturn, IsShowPlayerSignUp and IsEnabled.
            RaceRulesCommand = new RelayCommand(RaceRulesInvoke);
            ShowScheduleDiagramCommand = new RelayCommand(ShowScheduleDiagramInvoke);
            ViewRegistrationCommand = new RelayCommand(ViewRegistrationInvoke);
            PlayerSignUpCommand = new RelayCommand(PlayerSignUpInvoke);
            ReturnHomeViewCommand = new RelayCommand(ReturnHomeViewInvoke);
        }

        /// <summary>
        /// Set from the MatchId of the server reply, not from RaceData.RaceId, and used as the race
        /// id in both registration requests.
        /// </summary>
        public long RaceId { get; set; }

        /// <summary>
        /// Cast from the reply's GameId; only League_of_Legends and Hearthstone are acted on by the
        /// background, registration-check and sign-up code, so any other value leaves those actions
        /// without effect.
        /// </summary>
        public EnumGameType EnumGameId { get; set; }

        private string _raceLogo;

        public string RaceLogo
        {
            get { return _raceLogo; }
            set
            {
                _raceLogo = value;
                OnPropertyChanged(() => RaceLogo);
            }
        }

        private string _raceName;

        public string RaceName
        {
            get { return _raceName; }
            set
            {
                _raceName = value;
                OnPropertyChanged(() => RaceName);
            }
        }

        private string _backGroundImage;

        public string BackGroundImage
        {
            get { return _backGroundImage; }
            set
            {
                _backGroundImage = value;
                OnPropertyChanged(() => BackGroundImage);
            }
        }

        private string _gameName;

        public string GameName
        {
            get { return _gameName; }
            set
            {
                _gameName = value;
                OnPropertyChanged(() => GameName);
            }
        }

        /// <summary>
        /// Filled from the reply's WealthNumber.
        /// </summary>
        private double _totalPrize;

        public double TotalPrize
        {
            get { return _totalPrize; }
            set
            {
                _totalPrize = value;
                OnPropertyChanged(() => TotalPrize);
            }
        }

        private double _championBonus;

        public double ChampionBonus
        {
            get { return _championBonus; }
            set
            {
                _championBonus = value;
                OnPropertyChanged(() => ChampionBonus);
            }
        }

        private string _enrollBeginTime;

        public string EnrollBeginTime
        {
            get { return _enrollBeginTime; }
            set
            {
                _enrollBeginTime = value;
                OnPropertyChanged(() => EnrollBeginTime);
            }
        }

        private int _enrollTeamCount;

        public int EnrollTeamCount
        {
            get { return _enrollTeamCount; }
            set
            {
                _enrollTeamCount = value;
                OnPropertyChanged(() => EnrollTeamCount);
            }
        }

        /// <summary>
        /// Filled from the reply's BoCount, not from the number of entries in RoundList.
        /// </summary>
        private int _roundCount;

        public int RoundCount
        {
            get { return _roundCount; }
            set
            {
                _roundCount = value;
                OnPropertyChanged(() => RoundCount);
            }
        }

        private ObservableCollection<RaceRoundInfo> _roundList;

        public ObservableCollection<RaceRoundInfo> RoundList
        {
            // Lazily created so Release and ConvertToRaceDetailsRule can call Clear before any
            // list exists; the loader refills this same instance instead of assigning a new one.
            get
            {
                return _roundList ?? (_roundList = new ObservableCollection<RaceRoundInfo>());
            }
            set
            {
                _roundList = value;
                OnPropertyChanged(() => RoundList);
            }
        }

        private bool _isShowViewRegistration;

        /// <summary>
        /// 查看报名标记
        /// </summary>
        public bool IsShowViewRegistration
        {
            get { return _isShowViewRegistration; }
            set
            {
                _isShowViewRegistration = value;
                OnPropertyChanged(() => IsShowViewRegistration);
            }
        }

        private bool _isShowReturn;

        /// <summary>
        /// 返回标记
        /// </summary>
        public bool IsShowReturn
        {
            get { return _isShowReturn; }
            set
            {
                _isShowReturn = value;
                OnPropertyChanged(() => IsShowReturn);
            }
        }

        private bool _isShowPlayerSignUp;

        /// <summary>
        /// 玩家报名标记
        /// </summary>
        public bool IsShowPlayerSignUp
        {
            get { return _isShowPlayerSignUp; }
            set
            {
                _isShowPlayerSignUp = value;
                OnPropertyChanged(() => IsShowPlayerSignUp);
            }
        }

        /// <summary>
        /// 报名状态1-报名中，2-报名截止
        /// </summary>
        public int EnrollStatus { get; set; }

        /// <summary>
        /// 是否有赛事密码
        /// </summary>
        public string IsRacePwd { get; set; }

        /// <summary>
        /// True only while EnrollStatus is 1 (enrolling); recomputed on each load and not reset by
        /// Release.
        /// </summary>
        private bool _isEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// True only when IsRacePwd is exactly "yes"; the same test later decides whether
        /// PlayerSignUpInvoke shows the password dialog.
        /// </summary>
        private bool _isShowLock;

        /// <summary>
        /// 是否启用密码锁显示
        /// </summary>
        public bool IsShowLock
        {
            get { return _isShowLock; }
            set
            {
                _isShowLock = value;
                OnPropertyChanged(() => IsShowLock);
            }
        }

        public ICommand RaceRulesCommand { get; set; }

        public ICommand ShowScheduleDiagramCommand { get; set; }

        public ICommand ViewRegistrationCommand { get; set; }

        public ICommand PlayerSignUpCommand { get; set; }

        public ICommand ReturnHomeViewCommand { get; set; }

        /// <summary>
        /// 工作区名称
        /// </summary>
        public string Name
        {
            // The fixed workspace name this screen reports through IWorkSpace.
            get { return "赛事详情"; }
        }

        private string _resDescription;
        /// <summary>
        /// 服务端描述
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value);
                // Every assignment queues a message box with the new text through BeginInvoke, so
                // response handlers can report to the user without waiting for the box; the Show
                // call does not depend on what SetProperty does, so repeating the same text shows
                // it again.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show(value);
                }));
            }
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void Refresh()
        {
            // Release must run before Init: IsShowStatus only ever sets flags to true, so without
            // the reset a flag from an earlier home view would stay visible.
            Release();
            Init();
        }

        /// <summary>
        /// Resets the shown fields and visibility flags; RaceId, EnumGameId, EnrollStatus,
        /// IsRacePwd, IsEnabled and IsShowLock keep their values until the next reply overwrites
        /// them.
        /// </summary>
        public void Release()
        {
            RoundList.Clear();
            IsShowViewRegistration = false;
            IsShowReturn = false;
            IsShowPlayerSignUp = false;
            RaceName = "";
            RaceLogo = "";
            BackGroundImage = "";
            GameName = "";
            TotalPrize = 0.00;
            ChampionBonus = 0.00;
            EnrollBeginTime = "";
            EnrollTeamCount = 0;
            RoundCount = 0;
        }

        /// <summary>
        /// Only releases; unlike Refresh it sends no request.
        /// </summary>
        public void ClearUp()
        {
            Release();
        }

        #region ***** 页面初始化 *****

        /// <summary>
        /// 页面初始化
        /// </summary>
        private void Init()
        {
            // Visibility is set first and synchronously; the rule data arrives later through
            // RaceDetailsRuleRespAction.
            IsShowStatus();
            InitRaceDetailsRule();
        }

        private void IsShowStatus()
        {
            // From the "赛事管理" home view, view-registration and return are shown while sign-up
            // stays hidden; from "热门赛事" or "全部赛事", return and sign-up are shown; any other name
            // leaves all three hidden after Release.
            if (RaceData.HomeViewName == "赛事管理")
            {
                IsShowViewRegistration = true;
                IsShowReturn = true;
                return;
            }
            if (RaceData.HomeViewName == "热门赛事" || RaceData.HomeViewName == "全部赛事")
            {
                IsShowReturn = true;
                IsShowPlayerSignUp = true;
            }
        }

        /// <summary>
        /// 获取赛事规则
        /// </summary>
        private void InitRaceDetailsRule()
        {
            try
            {
                // Requests RaceData.RaceId, the shared selection, because this object's RaceId is
                // only set once the reply is applied. Errors reported by the service and
                // exceptions thrown by the call both end in OnExceptionAction.
                _raceDetailsService.GetRaceDetailsRule(RaceData.RaceId, ex => OnExceptionAction(ex.Message), RaceDetailsRuleRespAction);
            }
            catch (System.Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        private void RaceDetailsRuleRespAction(byte[] bytes)
        {
            // The fixed-size header segment (arguments 4 and 18) is read out first, so its status
            // code can choose which body type the full buffer is deserialized as.
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respheader = new RespHeader();
            respheader.Deserialize(ref headBytes);
            if (respheader.Code == 200)
            {
                RpcRespone<RaceDetailsRuleResp> resp = new RpcRespone<RaceDetailsRuleResp>();
                resp.Deserialize(ref bytes);
                RaceDetailsRuleResp raceDetailsRule = resp.Body;
                // A missing body or rule leaves the screen as Release left it, and nothing is
                // logged.
                if (raceDetailsRule == null || raceDetailsRule.ClientMatchRule == null) return;
                // Dispatcher.Invoke applies the values on the UI thread, so the bound properties
                // and the ObservableCollection change there whatever thread delivered the reply.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ConvertToRaceDetailsRule(raceDetailsRule.ClientMatchRule);
                });
            }
            else
            {
                // For the details request, non-200 codes only log the server's error text; the
                // user is shown no message.
                RpcRespone<RpcError> resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                Loger.Error(string.Format("(Race)Race Details Rule Model Exception. {0}", resp.Body.ErrorMsg));
            }
        }

        /// <summary>
        /// 将获取的赛事详情规则获取工作域中的变量赋值
        /// </summary>
        /// <param name="raceDetailsRule"></param>
        private void ConvertToRaceDetailsRule(RaceDetailsRule raceDetailsRule)
        {
            RaceId = raceDetailsRule.MatchId;
            EnumGameId = (EnumGameType)(int)raceDetailsRule.GameId;
            RaceName = raceDetailsRule.MatchName;
            RaceLogo = raceDetailsRule.Logo;
            GameName = raceDetailsRule.GameName;
            TotalPrize = raceDetailsRule.WealthNumber;
            ChampionBonus = raceDetailsRule.ChampionBonus;
            EnrollBeginTime = raceDetailsRule.EnrollBeginTime;
            EnrollTeamCount = raceDetailsRule.EnrollTeamCount;
            EnrollStatus = raceDetailsRule.EnrollStatus;
            // Example: EnrollStatus 2 (enrolment closed) gives IsEnabled false.
            IsEnabled = EnrollStatus == 1;
            IsRacePwd = raceDetailsRule.IsMatchPwd;
            // Example: IsMatchPwd "yes" shows the lock; "no", null or any other text hides it.
            IsShowLock = !String.IsNullOrEmpty(IsRacePwd) && String.Equals(IsRacePwd, "yes");
            RoundCount = raceDetailsRule.BoCount;
            // Cleared before refilling so that repeated loads do not append the same rounds twice.
            RoundList.Clear();
            switch (EnumGameId)
            {
                case EnumGameType.League_of_Legends:
                    BackGroundImage = LoLPath;
                    break;
                case EnumGameType.Hearthstone:
                    BackGroundImage = HearthstonePath;
                    break;
            }
            foreach (RaceRoundInfo roundInfo in raceDetailsRule.RoundList)
            {
                RoundList.Add(roundInfo);
            }
        }

        #endregion

        #region ***** 查看规则 *****

        /// <summary>
        /// 查看规则
        /// </summary>
        private void RaceRulesInvoke()
        {
            // Opened modally, centred over the main window, with the game type passed to the rules
            // view.
            Window window = new RaceRulesView(EnumGameId)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            window.ShowDialog();
        }

        #endregion

        #region ***** 查看赛程图 *****

        /// <summary>
        /// 查看赛程图
        /// </summary>
        private void ShowScheduleDiagramInvoke()
        {
            // Sends the workspace name as a message under the ChangeRaceWorkSpace token; whatever
            // listens on that token performs the switch, and ReturnHomeViewInvoke uses the same
            // channel.
            string message = "赛程图";
            Messenger.Default.Send(message, "ChangeRaceWorkSpace");
        }

        #endregion

        #region ***** 查看报名 *****

        /// <summary>
        /// 查看报名
        /// </summary>
        private void ViewRegistrationInvoke()
        {
            // League of Legends opens the team registration check and Hearthstone the individual
            // one; other game types open nothing.
            if (EnumGameId == EnumGameType.League_of_Legends)
            {
                Window window = new CheckRegistration()
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                window.ShowDialog();
            }
            else if (EnumGameId == EnumGameType.Hearthstone)
            {
                Window window = new CheckIndividualRegisterView()
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                window.ShowDialog();
            }
        }

        #endregion

        #region ***** 玩家报名 *****

        /// <summary>
        /// 玩家报名
        /// </summary>
        private void PlayerSignUpInvoke()
        {
            //弹出赛事标识判断
            if (!String.IsNullOrEmpty(IsRacePwd) && IsRacePwd.Equals("yes"))
            {
                // Cleared before the modal dialog so that only a success during this dialog lets
                // registration go on; ShowDialog blocks until the dialog closes, and the flag is
                // read only afterwards.
                RaceData.CheckRacePwd = false;
                Window window = new RaceRegisterPwdView()
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                window.ShowDialog();
            }
            try
            {
                // Examples: IsRacePwd "no" sends the request at once; "yes" sends it only if
                // CheckRacePwd came back true; null, empty or any other text sends nothing.
                if ((!String.IsNullOrEmpty(IsRacePwd) && IsRacePwd.Equals("no")) ||
                    (!String.IsNullOrEmpty(IsRacePwd) && IsRacePwd.Equals("yes") && RaceData.CheckRacePwd))
                {
                    if (EnumGameId == EnumGameType.League_of_Legends)
                    {
                        // Team registration sends the player's user name; individual registration
                        // below sends the game id and the player's Uid instead.
                        _wholeRaceService.RaceRegisterByPlayerId(RaceId, RaceData.Player.UserName,
                            ex => OnExceptionAction(ex.Message), RaceRegisterRespAction);
                    }
                    else if (EnumGameId == EnumGameType.Hearthstone)
                    {
                        _wholeRaceService.IndividualRegisterByPlayerId(RaceId, (int)EnumGameId, RaceData.Player.Uid,
                            ex => OnExceptionAction(ex.Message), IndividualRegisterRespAction);
                    }
                }
            }
            catch (System.Exception e)
            {
                OnExceptionAction(e.Message);
            }
        }

        /// <summary>
        /// 处理战队报名请求
        /// </summary>
        /// <param name="bytes" />
        private void RaceRegisterRespAction(byte[] bytes)
        {
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respheader = new RespHeader();
            respheader.Deserialize(ref headBytes);
            // A 200 reply with at least one team member opens the registration dialog, and a 200
            // reply without members reports through ResDescription. A 403 reply logs that gold is
            // not enough and calls CommonFunction.Recharge. Any other code shows and logs the
            // server's error text.
            if (respheader.Code == 200)
            {
                RpcRespone<RaceRegisterResp> resp = new RpcRespone<RaceRegisterResp>();
                resp.Deserialize(ref bytes);
                RaceRegisterResp raceRegisterResp = resp.Body;
                if (raceRegisterResp != null && raceRegisterResp.SelectByCreateName != null && raceRegisterResp.SelectByCreateName.Count > 0)
                {
                    List<TeamPlayerInfo> teamInfoLst = raceRegisterResp.SelectByCreateName;
                    // The view model and its fee are built before dispatching; only the window is
                    // created inside Dispatcher.Invoke, which returns once the modal dialog has
                    // closed.
                    RaceRegisterViewModel raceRegisterVm = ConvertToRaceRegisterModel(teamInfoLst);
                    raceRegisterVm.ApplyFee = raceRegisterResp.ApplyFee;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Window window = new RaceRegisterView(raceRegisterVm)
                        {
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        window.ShowDialog();
                    });
                }
                else
                {
                    ResDescription = "获取战队成员报名信息异常！";
                }
            }
            else if (respheader.Code == 403)
            {
                Loger.Info("(Race)Submit Race Register Failed: Gold is not enugh");
                CommonFunction.Recharge();
            }
            else
            {
                RpcRespone<RpcError> resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                ResDescription = resp.Body.ErrorMsg;
                Loger.Error(string.Format("(Race)Race Register Resp Exception. {0}", resp.Body.ErrorMsg));
            }
        }

        /// <summary>
        /// 将获取的战队报名信息转换到报名ViewModel
        /// </summary>
        /// <param name="teamInfoLst">战队,选手信息</param>
        /// <returns></returns>
        private RaceRegisterViewModel ConvertToRaceRegisterModel(List<TeamPlayerInfo> teamInfoLst)
        {
            RaceRegisterViewModel raceRegisterModel = new RaceRegisterViewModel();
            // Team id and name come from the first element, so the list must not be empty, which
            // RaceRegisterRespAction checks with Count > 0. Example: three entries give one team
            // named from entry 0 and three players, all with IsSignUp false.
            raceRegisterModel.Teamid = teamInfoLst[0].TeamId;
            raceRegisterModel.TeamName = teamInfoLst[0].Name;
            for (int i = 0; i < teamInfoLst.Count; i++)
            {
                var teamPlayerModel = new TeamPlayerViewModel()
                {
                    Uid = teamInfoLst[i].Id,
                    NickName = teamInfoLst[i].UserName,
                    AvatarId = teamInfoLst[i].AvatarId,
                    Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(teamInfoLst[i].AvatarId),
                    IsSignUp = false
                };
                raceRegisterModel.TeamPlayerCollection.Add(teamPlayerModel);
            }

            return raceRegisterModel;
        }

        /// <summary>
        /// 处理个人报名请求
        /// </summary>
        /// <param name="bytes" />
        private void IndividualRegisterRespAction(byte[] bytes)
        {
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respheader = new RespHeader();
            respheader.Deserialize(ref headBytes);
            // Same status handling as RaceRegisterRespAction, but success needs only a non-null
            // UserInfo rather than a member list.
            if (respheader.Code == 200)
            {
                RpcRespone<IndividualRegisterResp> resp = new RpcRespone<IndividualRegisterResp>();
                resp.Deserialize(ref bytes);
                IndividualRegisterResp individualRegisterResp = resp.Body;
                if (individualRegisterResp != null && individualRegisterResp.UserInfo != null)
                {
                    IndividualRegisterViewModel raceRegisterVm = ConvertToIndividualRegister(individualRegisterResp.UserInfo);
                    raceRegisterVm.ApplyFee = individualRegisterResp.ApplyFee;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Window window = new IndividualRegisterView(raceRegisterVm)
                        {
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        window.ShowDialog();
                    });
                }
                else
                {
                    ResDescription = "获取个人报名信息异常！";
                }
            }
            else if (respheader.Code == 403)
            {
                Loger.Info("(Race)Submit Race Register Failed: Gold is not enugh");
                CommonFunction.Recharge();
            }
            else
            {
                RpcRespone<RpcError> resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                ResDescription = resp.Body.ErrorMsg;
                Loger.Error(string.Format("(Race)Race Register Resp Exception. {0}", resp.Body.ErrorMsg));
            }
        }

        /// <summary>
        /// 将获服务端回去的选手信息转换到客户端使用
        /// </summary>
        /// <param name="userInfo">选手信息</param>
        /// <returns></returns>
        private IndividualRegisterViewModel ConvertToIndividualRegister(UserInfo userInfo)
        {
            // RaceId here comes from RaceData.RaceId, while the request itself used this object's
            // RaceId loaded from the reply.
            var raceRegisterModel = new IndividualRegisterViewModel()
            {
                RaceId = RaceData.RaceId,
                NickName = userInfo.UserName,
                AvatarId = userInfo.AvatarId,
                Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(userInfo.AvatarId)
            };

            return raceRegisterModel;
        }

        #endregion

        #region ***** 返回选择赛事 *****
        /// <summary>
        /// 返回选择赛事
        /// </summary>
        private void ReturnHomeViewInvoke()
        {
            // Sends the stored home view name back on the workspace channel, so the screen returns
            // to whichever list opened it.
            Messenger.Default.Send(RaceData.HomeViewName, "ChangeRaceWorkSpace");
        }
        #endregion

        #region ***** 异常处理 *****
        /// <summary>
        /// Only logs; the user sees no message, unlike failures reported through ResDescription.
        /// </summary>
        private void OnExceptionAction(string message)
        {
            Loger.Error(string.Format("(Race)Race Details Rule Model Action Exception. {0}", message));
        }
        #endregion
    }
}
