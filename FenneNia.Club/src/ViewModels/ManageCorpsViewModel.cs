/*
 * Drives the club-manager team screen: it loads the game list, loads the club's teams for the
 * chosen game with each team's candidate captains, and runs the dissolve, captain-change,
 * member-limit and create-team flows. Every server call goes through IManageCorpsService or
 * ICorpCommonService with two callbacks: one for exceptions, which goes to InvokeExceptionAction,
 * and one that gets the raw reply bytes. Each reply handler reads a RespHeader from the buffer and
 * branches on Code: 200 deserializes the typed body, and other codes deserialize an RpcError and
 * show its message. Collection changes are done inside Application.Current.Dispatcher.Invoke.
 * Because replies arrive later, the team a request concerns is kept in a field until its reply
 * comes back. The order of loading is: game list, then the selected game, then its teams, then one
 * member request per team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenneNia.Club.Models;
using FenneNia.Domain.Models;
using System.Collections.ObjectModel;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club.Team;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Club.Common;
using FenneNia.UI.Controls;
using System.Windows;
using System.Windows.Input;
using FenneNia.Club.Views;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using System.Windows.Threading;
using FenneNia.Infrastructure.ResExtManager;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;


namespace FenneNia.Club.ViewModels
{
    public class ManageCorpsViewModel : ClubViewModelBase
    {
        #region 字段
        /// <summary>
        /// Teams of the selected game. GetManageCorpsListResultAction rebuilds it,
        /// DissolveCorpsResultAction removes from it, and member replies find their team in it by
        /// CorpsId.
        /// </summary>
        private ObservableCollection<CorpsModel> _manageCorpsList = new ObservableCollection<CorpsModel>();
        /// <summary>
        /// Backing field for SelectGame. Its Value is parsed as a long game id when teams are
        /// requested.
        /// </summary>
        private BasicInfo _selectGame;
        private ObservableCollection<BasicInfo> _gameInfoList = new ObservableCollection<BasicInfo>();
        /// <summary>
        /// Team chosen for dissolving, kept so DissolveCorpsResultAction knows which entry to
        /// remove once the server confirms.
        /// </summary>
        private CorpsModel currentCorpModel;
        private int _maxClubTeamCount;
        private int _clubTeamCount;
        /// <summary>
        /// Form state for the create-team panel. InitAddNewCorps resets it and CreateClubInvoke
        /// reads it.
        /// </summary>
        private CorpsModel _addNewCorps = new CorpsModel();
        /// <summary>
        /// Holds the two panel choices built by GetModuleList. ChangeModule matches their Value
        /// strings "0" and "1".
        /// </summary>
        private ObservableCollection<BasicInfo> _moduleList = new ObservableCollection<BasicInfo>();
        private BasicInfo _selectModule;
        private PlayerModel player;
        /// <summary>
        /// Supplies ClubID for the team-list and team-count requests. RefreshPlayerClub replaces
        /// it.
        /// </summary>
        private ClubModel playerClubmodel;
        /// <summary>
        /// The create panel and the team-info panel are always toggled together in opposite states.
        /// At start only the team-info panel is visible.
        /// </summary>
        private bool _createCorpsDisPlay;
        private bool _corpsInfoDisplay=true;
        private IManageCorpsService _manageCorpsService;
        private ICorpCommonService _commonService;
        /// <summary>
        /// Team whose member limit is being raised. It is stored before the gold quote is requested
        /// and read again when the quote comes back.
        /// </summary>
        private CorpsModel _currentCorpmodel;
        /// <summary>
        /// Team with a pending captain change, kept so ChangeCorpsLeaderResultAction can roll its
        /// selection back if the server refuses.
        /// </summary>
        private CorpsModel currentSelectModel;
        #endregion

        #region 属性

        public ICommand ManageCorpsMemberDetailCmd { get; set; }
        public ICommand ChangeCorpsLeaderCmd { get; set; }
        public ICommand AddMaxMemberCountCmd { get; set; }
        public ICommand CreateCorpsCmd { get; set; }
        public ICommand DissolveCorpsCmd { get; set; }

        /// <summary>
        /// Setting this runs ChangeModule before the change notification, so the panels and data
        /// switch first. The constructor assigns the backing field directly, so ChangeModule does
        /// not run during construction.
        /// </summary>
        public BasicInfo SelectModule
        {
            get { return _selectModule; }
            set
            {
                _selectModule = value;
                ChangeModule();
                OnPropertyChanged(() => SelectModule);
            }
        }

        public ObservableCollection<BasicInfo> ModuleList
        {
            get { return _moduleList; }
            set
            {
                _moduleList = value;
                OnPropertyChanged(() => ModuleList);
            }
        }

        public ObservableCollection<CorpsModel> ManageCorpsList
        {
            get { return _manageCorpsList; }
            set
            {
                _manageCorpsList = value;
                OnPropertyChanged(() => ManageCorpsList);
            }
        }

        /// <summary>
        /// The setter raises no change notification. The list is changed in place by
        /// GetGameListInfoResultAction instead.
        /// </summary>
        public ObservableCollection<BasicInfo> GameInfoList
        {
            get { return _gameInfoList; }
            set
            {
                _gameInfoList = value;
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, notifies and then sends a new team-list
        /// request for the chosen game.
        /// </summary>
        public BasicInfo SelectGame
        {
            get { return _selectGame; }
            set
            {
                _selectGame = value;
                OnPropertyChanged(() => SelectGame);
                RereshManageCorps();
            }
        }

        public CorpsModel AddNewCorps
        {
            get { return _addNewCorps; }
            set
            {
                _addNewCorps = value;
                OnPropertyChanged(() => AddNewCorps);
            }
        }

        public int MaxClubTeamCount
        {
            get { return _maxClubTeamCount; }
            set
            {
                _maxClubTeamCount = value;
                OnPropertyChanged(() => MaxClubTeamCount);
            }
        }

        public int ClubTeamCount
        {
            get { return _clubTeamCount; }
            set
            {
                _clubTeamCount = value;
                OnPropertyChanged(() => ClubTeamCount);
            }
        }

        public bool CreateCorpsDisPlay
        {
            get { return _createCorpsDisPlay; }
            set
            {
                _createCorpsDisPlay = value;
                OnPropertyChanged(() => CreateCorpsDisPlay);
            }
        }

        public bool CorpsInfoDisplay
        {
            get { return _corpsInfoDisplay; }
            set
            {
                _corpsInfoDisplay = value;
                OnPropertyChanged(()=>CorpsInfoDisplay);
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// GetModuleList runs before the commands are wired so ModuleList and SelectModule already
        /// exist. GetGameInfo comes last and starts the asynchronous game-list load, which later
        /// fills GameInfoList.
        /// </summary>
        public ManageCorpsViewModel(PlayerModel player,ClubModel playerClubmodel)
        {
            this.player = player;
            this.playerClubmodel = playerClubmodel;
            _manageCorpsService = new ManageCorpsService();
            _commonService = new CorpCommonService();
            GetModuleList();
            ManageCorpsMemberDetailCmd = new RelayCommand<CorpsModel>(ManageCorpsMemberDetailInvoke);
            CreateCorpsCmd = new RelayCommand(CreateClubInvoke);
            AddMaxMemberCountCmd = new RelayCommand<CorpsModel>(GetExpenseGoldInvoke);
            ChangeCorpsLeaderCmd = new RelayCommand<CorpsModel>(ChangeCorpsLeaderInvoke);

            DissolveCorpsCmd = new RelayCommand<CorpsModel>(DissolveCorpsInvoke);
            GetGameInfo();
        }
        /// <summary>
        /// Only swaps the club reference. Nothing is reloaded here, but later team-list and
        /// team-count requests use the new ClubID.
        /// </summary>
        public void RefreshPlayerClub(ClubModel playerClubmodel)
        {
            this.playerClubmodel = playerClubmodel;
        }
        #endregion



        #region 成员方法
        /// <summary>
        /// Builds the two panel entries, "0" for managing teams and "1" for creating one. It then
        /// selects the first entry without going through the setter.
        /// </summary>
        private void GetModuleList()
        {
            BasicInfo module1 = new BasicInfo();

            module1.Value = "0";
            module1.Name = "管理战队";
            ModuleList.Add(module1);

            module1 = new BasicInfo();
            module1.Value = "1";
            module1.Name = "创建战队";
            ModuleList.Add(module1);
            _selectModule = ModuleList[0];
        }

        /// <summary>
        /// With Value "0" it re-selects the first game, which reloads that game's teams, and shows
        /// the team-info panel. With any other value it resets the create form and requests the
        /// team count, then shows the create panel.
        /// </summary>
        private void ChangeModule()
        {
            if (SelectModule.Value == "0")
            {
                RereshGame();
                CreateCorpsDisPlay = false;
                CorpsInfoDisplay = true;
            }
            else
            {
                InitAddNewCorps();
                CreateCorpsDisPlay = true;
                CorpsInfoDisplay = false;
            }
        }


        /// <summary>
        /// Starts the game-list request. The catch only handles exceptions thrown while sending.
        /// Failures reported later go through the exception callback, and error codes go through
        /// GetGameListInfoResultAction.
        /// </summary>
        private void GetGameInfo()
        {
           try
              {
                 _commonService.GetGameArgs(
                  ex =>
                     InvokeExceptionAction(ex.Message)
                     , GetGameListInfoResultAction);
              }
           catch (Exception ex)
           {
               ErrorDescription = ex.Message;
           }
        }

        /// <summary>
        /// Asks for the club's current and maximum team counts. InitAddNewCorps calls it each time
        /// the create panel opens.
        /// </summary>
        private void GetCountTeamNumber()
        {
            try
            {
                _manageCorpsService.GetCountTeamNumberArgs(playerClubmodel.ClubID, ex => InvokeExceptionAction(ex.Message), GetCountTeamNumberResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }
        /// <summary>
        /// A 200 reply carries TeamNumber and MaxTeamNumber. They are assigned on the UI thread
        /// because bound properties change.
        /// </summary>
        private void GetCountTeamNumberResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                 var result =
                    new RpcRespone<GetCountClubTeamResp>();
               result.Deserialize(ref bytes);

               GetCountClubTeamResp body = result.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ClubTeamCount = body.TeamNumber;
                    MaxClubTeamCount = body.MaxTeamNumber;
                });
            }
            else
            {
                 var rpcError =
                    new RpcRespone<RpcError>();
                rpcError.Deserialize(ref bytes);
                ErrorDescription = rpcError.Body.ErrorMsg;
            }
        }
        /// <summary>
        /// Clears and refills GameInfoList, so repeated loads do not duplicate entries. Each game
        /// becomes a BasicInfo with Name = GameName and Value = GameId.
        /// GetManageCorpsListResultAction later matches teams to games by that Name.
        /// </summary>
        private void GetGameListInfoResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                 var result =
                    new RpcRespone<GetGameListResp>();
                 result.Deserialize(ref bytes);

               GetGameListResp body = result.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    GameInfoList.Clear();
                    foreach (var item in body.GetGames.Select(r => new BasicInfo { Name = r.GameName, Value = r.GameId }))
                    {
                        GameInfoList.Add(item);
                    }
                });
            }
            else
            {
                 var rpcError =
                    new RpcRespone<RpcError>();
               rpcError.Deserialize(ref bytes);
               ErrorDescription = rpcError.Body.ErrorMsg;
            }

        }

        /// <summary>
        /// First step of raising a team's member limit. The team is remembered and the server is
        /// asked for the gold price, and the confirmation happens in GetExpenseGoldResultAction.
        /// </summary>
        private void GetExpenseGoldInvoke(CorpsModel model)
        {
            try
            {
                _currentCorpmodel= model;
                _manageCorpsService.GetExpenseGold(model.CorpsId,
                    ex =>
                        InvokeExceptionAction(ex.Message)
                        , GetExpenseGoldResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// On 200 it shows the quoted gold in an OK/Cancel box. Only on OK does it send
        /// ElevateNumber with the remembered team's game id (parsed as int) and CorpsId. An error
        /// reply sets ResDescription, not ErrorDescription.
        /// </summary>
        private void GetExpenseGoldResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                 var result =
                    new RpcRespone<GetExpenseGoldResp>();
                 result.Deserialize(ref bytes);

                string gold = result.Body.ExpenseGold;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MetroMessageBoxResult messageBoxResult =
                        MetroMessageBox.Show(
                            string.Format("您确定花费{0}金币来提升战队人数吗？", gold), MetroMessageBoxButton.OKCancel);
                    if (messageBoxResult == MetroMessageBoxResult.OK)
                    {
                        // Guards the remembered team, since the request is built from it rather
                        // than from the reply.
                        if (_currentCorpmodel != null)
                        {
                            try
                            {
                                // The ElevateNumber call runs on the UI thread because it sits
                                // inside the dispatcher callback. A non-numeric game Value throws
                                // FormatException here, which is caught below.
                                _manageCorpsService.ElevateNumber(int.Parse(_currentCorpmodel.CorpsGameInfo.Value),
                                                                  _currentCorpmodel.CorpsId,
                                                                  ex =>
                                                                      InvokeExceptionAction(ex.Message),
                                                                  AddMaxMemberCountResultAction);
                            }
                            catch (Exception ex)
                            {
                                ErrorDescription = ex.Message;
                            }
                        }
                    }
                });
            }
            else
            {
                 var rpcError =
                    new RpcRespone<RpcError>();
               rpcError.Deserialize(ref bytes);
               ResDescription = rpcError.Body.ErrorMsg;
            }

        }

        /// <summary>
        /// Handles the member-limit reply. Code 407 is treated as not enough gold: it is logged and
        /// CommonFunction.Recharge is called. Any other non-200 code shows the server's error
        /// message.
        /// </summary>
        private void AddMaxMemberCountResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                   
                });
            }
            else if (header.Code == 407)
            {
                Infrastructure.LogerHepler.Loger.Info("(Club)AddMaxMemberCount is Failed,Gold is Not enough");
                CommonFunction.Recharge();
            }
            else
            {
                 var rpcError =
                   new RpcRespone<RpcError>();
                 rpcError.Deserialize(ref bytes);
               ResDescription = rpcError.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Asks for confirmation first and sends nothing on Cancel. On OK the team is remembered
        /// for the reply, and its game id is parsed from CorpsGameInfo.Value as an int.
        /// </summary>
        private void DissolveCorpsInvoke(CorpsModel model)
        {
            MetroMessageBoxResult messageBoxResult = MetroMessageBox.Show("您确定解散该战队？",
                                                                          MetroMessageBoxButton.OKCancel);
            if (messageBoxResult == MetroMessageBoxResult.OK)
            {
                try
                {
                    currentCorpModel = model;
                    _manageCorpsService.DissolveTeam(int.Parse(model.CorpsGameInfo.Value), model.CorpsId,
                        ex =>
                            InvokeExceptionAction(ex.Message)
                        , DissolveCorpsResultAction);
                }
                catch (Exception ex)
                {
                    ErrorDescription = ex.Message;
                }
            }

        }

        /// <summary>
        /// On 200 the remembered instance is removed from ManageCorpsList. Remove compares by
        /// reference, so nothing is removed if that instance is not in the list.
        /// </summary>
        private void DissolveCorpsResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                 Application.Current.Dispatcher.Invoke(() =>
                {

                    ManageCorpsList.Remove(currentCorpModel);

                });
            }
            else
            {
                 var rpcError =
                    new RpcRespone<RpcError>();
                rpcError.Deserialize(ref bytes);
               ResDescription = rpcError.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Runs only when the picked leader differs from TempLeader, has a Name and the team has an
        /// OldLeaderValue. TempLeader is cleared before the dialog. On Cancel both TempLeader and
        /// SelectLeader go back to the LeaderList entry whose Value equals OldLeaderValue. For
        /// example, with OldLeaderValue "1001" and a pick of "1002", Cancel restores the "1001"
        /// entry.
        /// </summary>
        private void ChangeCorpsLeaderInvoke(CorpsModel model)
        {
            if (model.TempLeader != model.SelectLeader && model.SelectLeader.Name != null && !string.IsNullOrEmpty(model.OldLeaderValue))
            {
              
                model.TempLeader = null;
                MetroMessageBoxResult messageBoxResult =
                 MetroMessageBox.Show(string.Format("您确定任命{0}为{1}的战队长？",model.SelectLeader.Name,model.CorpsName),
                                MetroMessageBoxButton.OKCancel);
                if (messageBoxResult == MetroMessageBoxResult.OK)
                {
                    try
                    {
                        currentSelectModel = model;
                        // The chosen leader's Value is the user id as a string and is parsed as a
                        // long. A non-numeric value throws and is caught below.
                        _manageCorpsService.SetCaption(long.Parse(model.SelectLeader.Value),
                            model.CorpsId,
                            ex =>
                                InvokeExceptionAction(ex.Message), ChangeCorpsLeaderResultAction);
                    }
                    catch (Exception ex)
                    {
                        ErrorDescription = ex.Message;
                    }
                }
                else
                {
                    model.TempLeader =
                        model.LeaderList.FirstOrDefault(
                            r =>
                            r.Value ==
                            model.OldLeaderValue);
                    model.SelectLeader =
                      model.LeaderList.FirstOrDefault(
                          r =>
                          r.Value ==
                          model.OldLeaderValue);
                }

             

            }
        }

        /// <summary>
        /// A successful reply changes nothing here. On failure the error is shown and the same
        /// rollback as a Cancel restores the OldLeaderValue entry, or null if LeaderList no longer
        /// holds it.
        /// </summary>
        private void ChangeCorpsLeaderResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code != 200)
            {
                var rpcError =
                    new RpcRespone<RpcError>();
                rpcError.Deserialize(ref bytes);
                ResDescription = rpcError.Body.ErrorMsg;
                currentSelectModel.TempLeader =
                       currentSelectModel.LeaderList.Where(
                       r =>
                       r.Value ==
                       currentSelectModel.OldLeaderValue).FirstOrDefault();
                      
                currentSelectModel.SelectLeader = currentSelectModel.LeaderList.Where(
                     r =>
                     r.Value ==
                     currentSelectModel.OldLeaderValue).FirstOrDefault();
                
            }
        }

        /// <summary>
        /// Checks run in order: empty name, no game chosen, banned words. Each failure shows a
        /// message and returns before any request is sent. Any key returned by
        /// FilterBadWord.Intiance.Find for the name counts as a banned-word hit.
        /// </summary>
        private void CreateClubInvoke()
        {
            if (string.IsNullOrEmpty(AddNewCorps.CorpsName))
            {
                MetroMessageBox.Show("请填写战队名称",
                                     MetroMessageBoxButton.OK);
                return;
            }
            if (string.IsNullOrEmpty(AddNewCorps.CorpsGameInfo.Name))
            {
                MetroMessageBox.Show("请选择战队项目",
                                     MetroMessageBoxButton.OK);
                return;
            }

            if (FilterBadWord.Intiance.Find(AddNewCorps.CorpsName).Keys.Count > 0)
            {
                MetroMessageBox.Show("战队名称有敏感词，请重新输入！", MetroMessageBoxButton.OK);
                return;
            }
            try
            {
                // The game id is parsed as an int from the chosen game's Value, and the name is
                // sent as typed.
                _manageCorpsService.CreateTeam(int.Parse(AddNewCorps.CorpsGameInfo.Value), AddNewCorps.CorpsName,
                    ex =>
                        InvokeExceptionAction(ex.Message)
                        , CreatCorpsResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }
        /// <summary>
        /// On success, assigning ModuleList[0] through the property runs ChangeModule. That
        /// switches back to the manage panel and reloads the first game's teams. ReloadCorpsListMsg
        /// with payload 0 is also sent for other Messenger listeners.
        /// </summary>
        private void CreatCorpsResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                SelectModule = ModuleList[0];
                Messenger.Default.Send<int>(0, "ReloadCorpsListMsg");
            }
            else
            {
                 var rpcError =
                    new RpcRespone<RpcError>();
                rpcError.Deserialize(ref bytes);
                ResDescription = rpcError.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Requests the teams of the selected game for the current club. If SelectGame is null or
        /// its Value is not a number, the exception is caught here and shown through
        /// ErrorDescription.
        /// </summary>
        public void RereshManageCorps()
        {
            try
            {

                _manageCorpsService.GetManageTeam(playerClubmodel.ClubID, long.Parse(SelectGame.Value),
                               ex =>
                                   InvokeExceptionAction(ex.Message)
                               , GetManageCorpsListResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }


        /// <summary>
        /// On 200 the list is rebuilt on the UI thread. A team's game is the GameInfoList entry
        /// with the same name, or null if none matches. A member request is sent for each team as
        /// it is added. On failure the list is still cleared, so teams of the previous game are not
        /// left on screen.
        /// </summary>
        private void GetManageCorpsListResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var result =
                   new RpcRespone<GetClubTeamResp>();
                 result.Deserialize(ref bytes);

               GetClubTeamResp body = result.Body;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ManageCorpsList.Clear();
                    foreach (var item in body.TeamResults)
                    {
                        CorpsModel corpsModel = new CorpsModel();
                        corpsModel.CorpsId = item.TeamId;
                        // CaptainId is kept here so GetCorpsMemberInfoResultAction can preselect
                        // the current captain once the members arrive.
                        corpsModel.CorpsLeaderInfo.Value = item.CaptainId;
                        corpsModel.CorpsName = item.TeamName;
                        corpsModel.MaxCorpsPeople = item.TeamMaxNumber;
                        corpsModel.CorpsGameInfo =
                            GameInfoList.Where(r => r.Name == item.GameName).FirstOrDefault();

                        corpsModel.CorpsPeople = item.TeamNumber;
                        ManageCorpsList.Add(corpsModel);
                        GetCorpsMemberInfo(corpsModel);
                       
                    }
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ManageCorpsList.Clear();
                });
                 var rpcError =
                    new RpcRespone<RpcError>();
               rpcError.Deserialize(ref bytes);
               ErrorDescription = rpcError.Body.ErrorMsg;
            }

        }

        /// <summary>
        /// Sends one member-list request for the given team. The reply is routed to the team by its
        /// TeamId, not by this argument.
        /// </summary>
        public void GetCorpsMemberInfo(CorpsModel currentCorps)
        {
            try
            {
                _commonService.GetTeamMember(currentCorps.CorpsId,
                    ex =>
                        InvokeExceptionAction(ex.Message)
                        , GetCorpsMemberInfoResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// Replies for different teams can arrive in any order, so the team is found in
        /// ManageCorpsList by body.TeamId. A reply for a team no longer in the list is dropped.
        /// </summary>
        private void GetCorpsMemberInfoResultAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                 var result =
                    new RpcRespone<GetTeamMemberListResp>();
                result.Deserialize(ref bytes);

               GetTeamMemberListResp body = result.Body;
                CorpsModel tempModel = Application.Current.Dispatcher.Invoke(() =>
                    ManageCorpsList.FirstOrDefault(
                        r => r.CorpsId == body.TeamId));
                if (tempModel != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        tempModel.LeaderList.Clear();
                        foreach (var item in body.MemberResults)
                        {

                            // Only a member's first role whose name does not contain "team" is
                            // considered. That member becomes a captain candidate only when
                            // ClubRoleChange.GetRoleId returns less than 4.
                            var roleInfo = item.Roles.FirstOrDefault(r => !r.RoleName.Contains("team"));
                            if (roleInfo != null)
                            {

                                int roleID = ClubRoleChange.GetRoleId(roleInfo.RoleName);
                                if (roleID < 4)
                                {
                                    BasicInfo basicInfo = new BasicInfo();
                                    // UserId is stored as a string so it can be compared with
                                    // CorpsLeaderInfo.Value and parsed back in
                                    // ChangeCorpsLeaderInvoke.
                                    basicInfo.Value = item.UserId.ToString();
                                    basicInfo.Name = item.UserName;
                                    tempModel.LeaderList.Add(basicInfo);
                                }

                            }



                        }

                        // Preselects the current captain by string match on the stored CaptainId.
                        // If the captain is not among the candidates, SelectLeader becomes null.
                        // TempLeader holds the same entry, so only a new pick passes the guard
                        // of ChangeCorpsLeaderInvoke.
                        tempModel.TempLeader =
                            tempModel.LeaderList.FirstOrDefault(
                                r =>
                                r.Value ==
                                tempModel.CorpsLeaderInfo.Value);
                        tempModel.SelectLeader =
                            tempModel.LeaderList.FirstOrDefault(
                                r =>
                                r.Value ==
                                tempModel.CorpsLeaderInfo.Value);
                    });

                }
            }
            else
            {
                 var rpcError =
                    new RpcRespone<RpcError>();
               rpcError.Deserialize(ref bytes);
               ErrorDescription = rpcError.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Called when the create panel opens. It refreshes the team counts, clears the name and
        /// defaults the game to the first entry of GameInfoList.
        /// </summary>
        public void InitAddNewCorps()
        {
            GetCountTeamNumber();
            AddNewCorps.CorpsName = "";
            AddNewCorps.CorpsGameInfo = GameInfoList.Count > 0 ? GameInfoList[0] : new BasicInfo();
        }

        /// <summary>
        /// Does nothing while no games are loaded. Otherwise the SelectGame assignment triggers the
        /// team reload.
        /// </summary>
        public void RereshGame()
        {
            if (GameInfoList.Count > 0)
            {
                SelectGame = GameInfoList[0];
            }
        }


        /// <summary>
        /// Null is ignored. Otherwise the member dialog is built with the player and the team and
        /// shown modally over the main window, so this call returns only after the dialog closes.
        /// </summary>
        private void ManageCorpsMemberDetailInvoke(CorpsModel corps)
        {
            if (corps != null)
            {
                try
                {
                    RemoveCorpsMemberViewModel removeCorpsMemberViewModel = new RemoveCorpsMemberViewModel(player, corps);
                    RemoveCorpsMember removeCorpsMember = new RemoveCorpsMember(removeCorpsMemberViewModel);
                    removeCorpsMember.Owner = Application.Current.MainWindow;
                    removeCorpsMember.ShowDialog();
                }
                catch (Exception ex)
                {
                    ErrorDescription = ex.Message;
                }

            }
        }
        #endregion
    }
}
