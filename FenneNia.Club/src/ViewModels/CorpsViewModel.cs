/*
 * Drives the club team page: ModuleList offers two modules, "0" for every team in the club and "1"
 * for the player's own teams, and the chosen module decides which list is visible and which
 * request a game selection sends. Every server call is asynchronous: a service method takes an
 * exception callback and a byte-array result callback. Each result callback reads a response
 * header, treats code 200 as success, and otherwise deserializes an RpcError into ErrorDescription
 * or ResDescription. Changes to bound collections, message boxes and system messages are
 * marshalled through the application dispatcher. Incoming notices about team invitations and join
 * requests become system messages, and the player's approve or reject choice returns through
 * ApplayResultAciton or InviteResultAciton. The constructor requests the game list and subscribes
 * to notices, and UnregisterMessage removes that subscription.
 */
namespace FenneNia.Club.ViewModels
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using FenneNia.Club.Models;
    using FenneNia.Infrastructure.MVVM;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using FenneNia.Domain.Models;
    using FenneNia.Domain.Entity.Club;
    using FenneNia.Domain.Entity.Club.Team;
    using FenneNia.Club.Interfaces;
    using FenneNia.Infrastructure.LogerHepler;
    using FenneNia.Infrastructure.Messaging;
    using FenneNia.Club.Services;
    using FenneNia.NetCore.Packet;
    using FenneNia.NetCore.Utils;
    using FenneNia.Domain.Entity;
    using FenneNia.UI.Controls;
    using FenneNia.Club.Views;
    using FenneNia.Domain;

    /// <summary>
    /// ErrorDescription, ResDescription and InvokeExceptionAction come from ClubViewModelBase. The
    /// methods here only assign them or pass exception messages to them.
    /// </summary>
    public class CorpsViewModel : ClubViewModelBase
    {
        /// <summary>
        /// 玩家信息
        /// </summary>
        private readonly PlayerModel _player;

        #region MyRegion
        /// <summary>
        /// 玩家的俱乐部信息
        /// </summary>
        private ClubModel _playerClubmodel;

        /// <summary>
        /// 刷新玩家的俱乐部信息
        /// </summary>
        /// <param name="playerClubmodel"></param>
        public void RefreshPlayerClub(ClubModel playerClubmodel)
        {
            // This only replaces the stored club. Lists that are already loaded stay as they are
            // until the next module or game selection sends a request with the new ClubID.
            _playerClubmodel = playerClubmodel;
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// 当前选择的游戏
        /// </summary>
        private BasicInfo _selectGame;

        /// <summary>
        /// 当前战队
        /// </summary>
        private CorpsModel _currentCorpModel;

        /// <summary>
        /// 当前操作的是否包含退出操作
        /// </summary>
        private bool _haveQuitOperation;

        /// <summary>
        /// 当前操作是否包含申请操作
        /// </summary>
        private bool _haveApplayOperation;
        #endregion

        #region 接口实现对象
        /// <summary>
        /// 战队服务实现
        /// </summary>
        private readonly IClubTeamService _iTeamService;

        /// <summary>
        /// 战队公共服务实现
        /// </summary>
        private readonly ICorpCommonService _commonService;
        #endregion

        #region  当前选择的功能模块

        /// <summary>
        /// 当前选择的功能模块
        /// </summary>
        private BasicInfo _selectModule;

        /// <summary>
        /// 功能模块数据集
        /// </summary>
        private ObservableCollection<BasicInfo> _moduleList = new ObservableCollection<BasicInfo>();

        /// <summary>
        /// 功能模块数据集
        /// </summary>
        public ObservableCollection<BasicInfo> ModuleList
        {
            get { return _moduleList; }
            set
            {
                // Replacing the collection does not reset SelectModule, which keeps pointing at an
                // item of the previous list.
                _moduleList = value;
                this.OnPropertyChanged(() => ModuleList);
            }
        }
        #endregion

        #region 根据不同操作显示战队
        /// <summary>
        /// 是否显示我的战队
        /// </summary>
        private bool _myCorpsDisPlay;

        #region 是否显示我的战队
        /// <summary>
        /// 是否显示我的战队
        /// </summary>
        public bool MyCorpsDisPlay
        {
            get { return _myCorpsDisPlay; }
            set
            {
                _myCorpsDisPlay = value;
                this.OnPropertyChanged(() => MyCorpsDisPlay);
            }
        }
        #endregion

        /// <summary>
        /// 是否显示所有战队
        /// </summary>
        private bool _clubCorpDisplay = true;

        #region 显示战队
        /// <summary>
        /// 是否显示战队
        /// </summary>
        public bool ClubCropDisplay
        {
            get { return _clubCorpDisplay; }
            set
            {
                // ChangeModule always sets this flag and MyCorpsDisPlay as opposites. It starts
                // true because module "0" is preselected.
                _clubCorpDisplay = value;
                this.OnPropertyChanged(() => ClubCropDisplay);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// 视图模型类的构造函数
        /// </summary>
        /// <param name="player"></param>
        /// <param name="playerClubmodel"></param>
        public CorpsViewModel(PlayerModel player, ClubModel playerClubmodel)
        {
            _player = player;
            _playerClubmodel = playerClubmodel;
            _iTeamService = new ClubTeamService();
            _commonService = new CorpCommonService();
            // GetModuleList assigns the backing field rather than SelectModule, so ChangeModule
            // and a team reload do not run while GameInfoList is still empty.
            GetModuleList();
            //申请加入战队命令
            ApplyJoinCmd = new RelayCommand<CorpsModel>(ApplyJoinCorpsInvoke);
            OpenCorpsDetailCmd = new RelayCommand<CorpsModel>(OpenCorpsDetailInvoke);
            LeaveCorpsCmd = new RelayCommand<CorpsModel>(LeaveCorpsInvoke);
            //邀请新成员加入
            InviteCorpsMemberCmd = new RelayCommand<CorpsModel>(InviteCorpsMemberInvoke);
            DissolveCmd = new RelayCommand<CorpsModel>(DissolveInvoke);
            // This only sends the request, and GameInfoList fills later in
            // GetGameListInfoResultAction. That callback never selects a game, so no team list
            // loads until SelectModule is set or RereshGame is called.
            GetGameInfo();
            // The subscription lasts until UnregisterMessage is called for this instance.
            RegisterMessage();
        }

        /// <summary>
        /// 获取模块信息
        /// </summary>
        private void GetModuleList()
        {
            // ChangeModule and the SelectGame setter test the Value strings "0" and "1", not the
            // display names.
            var model = new BasicInfo() { Value = "0", Name = "俱乐部战队" };
            ModuleList.Add(model);
            model = new BasicInfo() { Value = "1", Name = "我的战队" };
            ModuleList.Add(model);
            // The field is set directly here to avoid the setter's side effects during
            // construction.
            _selectModule = ModuleList[0];
        }
        #region 功能读取

        private void ChangeModule()
        {
            // Only "0" shows the club list, and any other value shows the player's teams. For
            // example, choosing the entry with Value "1" hides ClubCropDisplay, shows
            // MyCorpsDisPlay, and then RereshGame selects the first game, which makes the
            // SelectGame setter call RereshMyCorps.
            if (SelectModule.Value == "0")
            {
                ClubCropDisplay = true;
                MyCorpsDisPlay = false;
            }
            else
            {
                ClubCropDisplay = false;
                MyCorpsDisPlay = true;
            }
            // The reload happens only if games have already arrived. With an empty GameInfoList,
            // switching modules just toggles visibility.
            RereshGame();
        }

        /// <summary>
        /// 当前选择的功能模块
        /// </summary>
        public BasicInfo SelectModule
        {
            get
            {
                return _selectModule;
            }

            set
            {
                // The field must be assigned before ChangeModule runs, because ChangeModule and
                // the SelectGame setter read SelectModule.Value. PropertyChanged is raised only
                // after the reload request has been sent.
                _selectModule = value;
                ChangeModule();
                this.OnPropertyChanged(() => SelectModule);
            }
        }
        #endregion

        #region 通知服务端消息
        /// <summary>
        /// 通知服务端消息
        /// </summary>
        private void RegisterMessage()
        {
            // Only messages sent with the "NotifyJoinClubTeamMsg" token reach this handler, each
            // carrying the raw response bytes.
            Messenger.Default.Register<byte[]>(this, "NotifyJoinClubTeamMsg", HandleNotifyJoinClubTeamMsgAction);
        }

        /// <summary>
        /// 注销消息监听
        /// </summary>
        public void UnregisterMessage()
        {
            // This drops this instance's registrations, so a discarded view model stops turning
            // notices into system messages.
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// 处理通知服务端消息
        /// </summary>
        /// <param name="bytes"></param>
        private void HandleNotifyJoinClubTeamMsgAction(byte[] bytes)
        {
            // Only the header slice is deserialized first, so the body can then be read with the
            // matching type for success or failure.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            // Code 200 is the only success code. Any other code makes the whole buffer be read as
            // an RpcError.
            if (respHeader.Code == 200)
            {
                var response = new RpcRespone<NotifyJoinClubTeamResp>();
                response.Deserialize(ref bytes);
                //系统邀请玩家操作
                var messageInfo = response.Body;
                // Type 3 becomes an invitation message whose answer goes to InviteResultAciton.
                // The ApplyId travels with the message.
                if (messageInfo.Type == 3)
                {
                    // The message center gets the request through the UI dispatcher whatever
                    // thread delivered the notice.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Messenger.Default.Send(new SysMessageReq("战队邀请处理", string.Format("{0}邀请您加入战队{1}", messageInfo.FromUserName, messageInfo.TeamName), messageInfo.ApplyId, SysMessageType.Team, InviteResultAciton), "SysMessageCenterMsg");
                    });
                    return;
                }
                //系统申请玩家操作
                if (messageInfo.Type == 4)
                {
                    // Type 4 becomes a join-request message whose answer goes to
                    // ApplayResultAciton. It is built the same way as the invitation but uses a
                    // different title and callback.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Messenger.Default.Send(new SysMessageReq("战队申请处理", string.Format("{0}申请加入战队{1}", messageInfo.FromUserName, messageInfo.TeamName), messageInfo.ApplyId, SysMessageType.Team, ApplayResultAciton), "SysMessageCenterMsg");
                    });
                    return;
                }
                // Any other notice type is ignored without a message or an error.
                return;
            }
            // Failure notices only set ErrorDescription, and no system message is raised.
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            ErrorDescription = expHeader.Body.ErrorMsg;
        }
        #endregion

        #region 处理系统消息审核操作

        /// <summary>
        /// 处理系统消息申请和审批操作
        /// </summary>
        /// <param name="resp"></param>
        public void ApplayResultAciton(SysMessageResp resp)
        {
            // A Success result maps to 1 and every other result maps to 2. For example, a rejected
            // or otherwise unsuccessful answer is sent as 2.
            int typeInt = resp.Result == SysMessageResult.Success ? 1 : 2;
            try
            {
                // Errors take two routes: exceptions reported later go through the callback to
                // InvokeExceptionAction, and exceptions thrown while sending are caught below.
                _iTeamService.ManageApplaynTeam((long)resp.OutParam, typeInt, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, JoinTeamResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }

        /// <summary>
        /// 处理系统消息邀请和审批操作
        /// </summary>
        /// <param name="resp"></param>
        public void InviteResultAciton(SysMessageResp resp)
        {
            // This uses the same 1/2 mapping as ApplayResultAciton but calls ManageInviteTeam.
            // Both share JoinTeamResultAction for the reply.
            int typeInt = resp.Result == SysMessageResult.Success ? 1 : 2;
            try
            {
                _iTeamService.ManageInviteTeam((long)resp.OutParam, typeInt, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, JoinTeamResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }

        /// <summary>
        /// 加入战队审核请求结果
        /// </summary>
        /// <param name="bytes"></param>
        private void JoinTeamResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            // Success is silent. Only a failed approval or rejection produces feedback, and that
            // feedback goes to ResDescription rather than ErrorDescription.
            if (respHeader.Code != 200)
            {
                var expHeader = new RpcRespone<RpcError>();
                expHeader.Deserialize(ref bytes);
                ResDescription = expHeader.Body.ErrorMsg;
            }
        }

        #endregion

        #region 战队集合载入
        /// <summary>
        /// 所有战队集合
        /// </summary>
        private ObservableCollection<CorpsModel> _corpsList = new ObservableCollection<CorpsModel>();

        #region 俱乐部所有战队集
        /// <summary>
        /// 俱乐部所有战队集
        /// </summary>
        public ObservableCollection<CorpsModel> CorpsList
        {
            get { return _corpsList; }
            set
            {
                _corpsList = value;
                this.OnPropertyChanged(() => CorpsList);
            }
        }
        #endregion
        #endregion

        #region 命令
        /// <summary>
        /// 申请加入战队命令
        /// </summary>
        public ICommand ApplyJoinCmd { get; set; }

        /// <summary>
        /// 打开战队详情
        /// </summary>
        public ICommand OpenCorpsDetailCmd { get; set; }

        /// <summary>
        /// 退出战队命令
        /// </summary>
        public ICommand LeaveCorpsCmd { get; set; }

        /// <summary>
        /// 邀请战队成员命令
        /// </summary>
        public ICommand InviteCorpsMemberCmd { get; set; }

        /// <summary>
        /// 解散战队命令
        /// </summary>
        public ICommand DissolveCmd { get; set; }
        #endregion

        #region 我的战队集合载入
        /// <summary>
        /// 个人战队集合
        /// </summary>
        private ObservableCollection<CorpsModel> _myCorpsList = new ObservableCollection<CorpsModel>();
        /// <summary>
        /// 玩家加入的战队
        /// </summary>
        public ObservableCollection<CorpsModel> MyCorpsList
        {
            get { return _myCorpsList; }
            set
            {
                _myCorpsList = value;
                this.OnPropertyChanged(() => MyCorpsList);
            }
        }
        #endregion

        #region 游戏集合载入
        /// <summary>
        /// 所有游戏列表
        /// </summary>
        private ObservableCollection<BasicInfo> _gameInfoList = new ObservableCollection<BasicInfo>();

        #region 所有游戏列表
        /// <summary>
        /// 所有游戏列表
        /// </summary>
        public ObservableCollection<BasicInfo> GameInfoList
        {
            get { return _gameInfoList; }
            set
            {
                _gameInfoList = value;
                this.OnPropertyChanged(() => GameInfoList);
            }
        }
        #endregion
        #endregion

        #region 游戏源信息
        /// <summary>
        /// 游戏类型信息
        /// </summary>
        public BasicInfo SelectGame
        {
            get { return _selectGame; }
            set
            {
                // There is no equality check, so assigning the same game again sends the request
                // again. A null game makes the refresh methods throw inside their try blocks, and
                // the catch turns that into ErrorDescription.
                _selectGame = value;
                this.OnPropertyChanged(() => SelectGame);
                // The current module decides which request is sent, matching the "0"/other split
                // in ChangeModule.
                if (SelectModule.Value == "0")
                    RereshClubCorps();
                else
                    RereshMyCorps();
            }
        }

        /// <summary>
        ///  获取游戏类型
        /// </summary>
        private void GetGameInfo()
        {
            try
            {
                // The callback fills GameInfoList, which supplies game ids for requests and game
                // objects that CorpsModel entries are matched against by name.
                _commonService.GetGameArgs(ex => { InvokeExceptionAction(ex.Message); }, GetGameListInfoResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }

        #region

        /// <summary>
        /// 解析游戏名
        /// </summary>
        /// <param name="bytes"></param>
        private void GetGameListInfoResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                var response = new RpcRespone<GetGameListResp>();
                response.Deserialize(ref bytes);
                var body = response.Body;
                // The list is cleared and refilled on the UI thread, so bound controls never see a
                // mix of old and new games.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    GameInfoList.Clear();
                    foreach (var model in body.GetGames.Select(r =>
                    {
                        // Value holds the game id as text. RereshClubCorps and
                        // ApplyJoinCorpsInvoke parse it with int.Parse and RereshMyCorps with
                        // long.Parse, so it must be numeric.
                        var info = new BasicInfo() { Name = r.GameName, Value = r.GameId };
                        return info;
                    }))
                    {
                        GameInfoList.Add(model);
                    }
                });
                return;

            }
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            ErrorDescription = expHeader.Body.ErrorMsg;
        }
        #endregion

        #endregion

        #region 游戏类型下的详细战队集
        /// <summary>
        /// 根据游戏刷新战队集
        /// </summary>
        public void RereshGame()
        {
            // An empty list leaves SelectGame unchanged. Otherwise the first game is selected even
            // if it is already selected, which still forces a reload through the setter.
            if (GameInfoList.Count > 0)
                SelectGame = GameInfoList[0];
        }

        /// <summary>
        ///  载入俱乐部下的战队
        /// </summary>
        public void RereshClubCorps()
        {
            try
            {
                // Parsing happens inside the try, so a non-numeric game id, a null SelectGame or a
                // null _playerClubmodel ends up in ErrorDescription rather than escaping.
                _iTeamService.GetClubTeamInfoArgs(_playerClubmodel.ClubID, int.Parse(SelectGame.Value), ex => { InvokeExceptionAction(ex.Message); }, GetCorpsListResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }

        /// <summary>
        /// 根据游戏显示战队信息
        /// </summary>
        public void RereshMyCorps()
        {
            try
            {
                // This is the same request shape as RereshClubCorps, but it asks for the player's
                // teams and parses the game id as long.
                _iTeamService.GetTeamByUserIdArgs(_playerClubmodel.ClubID, long.Parse(SelectGame.Value), ex => { InvokeExceptionAction(ex.Message); }, GetMyCorpsListResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }

        /// <summary>
        /// 获取我的战队集信息
        /// </summary>
        /// <param name="bytes"></param>
        private void GetMyCorpsListResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                var response = new RpcRespone<GetClubTeamResp>();
                response.Deserialize(ref bytes);
                var body = response.Body;
                // The old list is cleared before the new one is added, so switching games never
                // shows both sets.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    //清空旧战队数据
                    MyCorpsList.Clear();
                    //载入新战队数据
                    foreach (var item in body.TeamResults)
                    {
                        // The nested initializer on CorpsLeaderInfo sets properties on the
                        // instance the CorpsModel already holds. It creates no object, so that
                        // property must be non-null after construction.
                        var corpModel = new CorpsModel
                        {
                            CorpsId = item.TeamId,
                            CorpsLeaderInfo = { Name = item.CaptainName, Value = item.CaptainId },
                            CorpsName = item.TeamName,
                            MaxCorpsPeople = item.TeamMaxNumber,
                            CorpsGameInfo = GameInfoList.FirstOrDefault(r => r.Name == item.GameName),
                            
                            
                        };
                        var corps = corpModel;
                        // The flag is kept per team: only a member who is not its captain can quit.
                        corps.HaveQuitOperation = int.Parse(corps.CorpsLeaderInfo.Value) != _player.Uid ;  
                        corps.CorpsPeople = item.TeamNumber;
                        MyCorpsList.Add(corps);
                    }
                });
                return;
            }
            //清空旧战队数据
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {

                // On failure the list is emptied before the error is read, so teams of the
                // previously selected game do not stay visible.
                MyCorpsList.Clear();
            });
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            ErrorDescription = expHeader.Body.ErrorMsg;
        }

        /// <summary>
        /// 获取战队集信息
        /// </summary>
        /// <param name="bytes"></param>
        private void GetCorpsListResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                var response = new RpcRespone<GetClubTeamResp>();
                response.Deserialize(ref bytes);
                var body = response.Body;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    //清空旧战队数据
                    CorpsList.Clear();
                    //载入新战队数据
                    foreach (var item in body.TeamResults)
                    {

                        // CorpsGameInfo is matched by game name through FirstOrDefault, so a name
                        // missing from GameInfoList leaves it null.
                        var corpModel = new CorpsModel
                        {
                            CorpsId = item.TeamId,
                            CorpsLeaderInfo = { Name = item.CaptainName, Value = item.CaptainId },
                            CorpsName = item.TeamName,
                            MaxCorpsPeople = item.TeamMaxNumber,
                            CorpsGameInfo = GameInfoList.FirstOrDefault(r => r.Name == item.GameName),
                            CorpsPeople = item.TeamNumber
                        };
                        var corps = corpModel;
                        // As in the personal list, the flag is kept per team.
                        corps.HaveApplayOperation = int.Parse(corps.CorpsLeaderInfo.Value) != _player.Uid;
                        CorpsList.Add(corps);
                    }
                });
                return;
            }
            //清空旧战队数据
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // This clears the list on failure for the same reason as in
                // GetMyCorpsListResultAction.
                CorpsList.Clear();
            });
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            ErrorDescription = expHeader.Body.ErrorMsg;
        }
        #endregion

        #region 解散战队
        /// <summary>
        /// 解散战队命令
        /// </summary>
        /// <param name="corps"></param>
        private void DissolveInvoke(CorpsModel corps)
        {
            // A null team makes the command do nothing.
            if (corps != null)
            {
                try
                {
                    //询问是否解散
                    MetroMessageBox.Show("您确定要解散该战队吗？", MetroMessageBoxButton.CommonQuestion);
                }
                catch (Exception exception)
                {
                    ErrorDescription = exception.Message;
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// 当前选择的战队
        /// </summary>
        private CorpsModel _currentCorps;
        /// <summary>
        /// 打开战队详情
        /// </summary>
        /// <param name="corps"></param>
        private void OpenCorpsDetailInvoke(CorpsModel corps)
        {
            if (corps != null)
            {
                try
                {
                    // _currentCorps must be set before the request is sent, because
                    // GetCorpsMemberInfoResultAction writes into this team's MemberList when the
                    // reply arrives.
                    _currentCorps = corps;
                    GetCorpsMemberInfo();
                    CorpsDetailView view = new CorpsDetailView(corps)
                    {
                        Owner = System.Windows.Application.Current.MainWindow
                    };
                    // ShowDialog blocks here, but a modal WPF dialog keeps the dispatcher running.
                    // The member callback's Dispatcher.Invoke can therefore fill the list while
                    // the detail view is open.
                    view.ShowDialog();
                }
                catch (Exception exception)
                {
                    ErrorDescription = exception.Message;
                }
            }
        }

        /// <summary>
        /// 获取战队内成员信息
        /// </summary>
        private void GetCorpsMemberInfo()
        {
            try
            {
                _commonService.GetTeamMember(_currentCorps.CorpsId, ex => { InvokeExceptionAction(ex.Message); }, GetCorpsMemberInfoResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }
        /// <summary>
        /// 获取战队成员信息
        /// </summary>
        /// <param name="bytes"></param>
        private void GetCorpsMemberInfoResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                var response = new RpcRespone<GetTeamMemberListResp>();
                response.Deserialize(ref bytes);
                var body = response.Body;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Clearing first keeps members from piling up when the same team's details are
                    // opened more than once.
                    _currentCorps.MemberList.Clear();
                    CorpsMember member;
                    foreach (var item in body.MemberResults)
                    {
                        member = new CorpsMember() { MemberName = item.UserName };
                        // The position comes from the first role whose RoleName contains "team",
                        // case-sensitive. Without such a role, MemberPosition keeps its default.
                        var role = item.Roles.FirstOrDefault(r => r.RoleName.Contains("team"));
                        if (role != null)
                        {
                            member.MemberPosition = role.Description;
                        }
                        _currentCorps.MemberList.Add(member);
                    }
                    //保证战队人数和成员一致
                    if (_currentCorps.CorpsPeople != _currentCorps.MemberList.Count)
                    {
                        // The member count from this reply wins over the count from the team list.
                        // For example, a team listed with 5 people that returns 4 members shows 4
                        // from then on.
                        _currentCorps.CorpsPeople = _currentCorps.MemberList.Count;
                    }

                });
                return;

            }
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            ErrorDescription = expHeader.Body.ErrorMsg;
        }
        #endregion

        #region 战队操作
        #region 退出战队
        /// <summary>
        /// 退出战队命令
        /// </summary>
        /// <param name="corps"></param>
        private void LeaveCorpsInvoke(CorpsModel corps)
        {
            if (corps != null)
            {
                try
                {
                    //询问是否退出
                    var result = MetroMessageBox.Show("您确定要退出该战队吗？", MetroMessageBoxButton.CommonQuestion);
                    // Any answer other than Yes leaves the team and _currentCorpModel untouched.
                    if (result == MetroMessageBoxResult.Yes)
                    {
                        // The field is set before the request and again on the UI thread when
                        // its reply arrives, so QuitCorpsResultAction removes the team that the
                        // reply belongs to.
                        _currentCorpModel = corps;
                        _iTeamService.QuitTeam(corps.CorpsId, ex => { InvokeExceptionAction(ex.Message); }, bytes =>
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                _currentCorpModel = corps;
                                QuitCorpsResultAction(bytes);
                            });
                        });
                    }
                }
                catch (Exception exception)
                {
                    ErrorDescription = exception.Message;
                }
            }
        }

        /// <summary>
        /// 退出战队结果
        /// </summary>
        /// <param name="bytes"></param>
        private void QuitCorpsResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                // The reload notice carries the value 0 under the "ReloadCorpsListMsg" token, and
                // it is sent before the local entry is removed.
                Loger.Info($@"(Club)QuitCorps is Success,code:{respHeader.Code}");
                //通知刷新集合
                Messenger.Default.Send(0, "ReloadCorpsListMsg");
                //删除当前战队
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Removal is by reference. If MyCorpsList was reloaded in the meantime, the
                    // old instance is not found and nothing is removed.
                    MyCorpsList.Remove(_currentCorpModel);
                });
                return;
            }
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            // A failed quit keeps the team in MyCorpsList and reports through ResDescription.
            ResDescription = expHeader.Body.ErrorMsg;
        }
        #endregion

        #region 申请加入战队
        /// <summary>
        /// 申请加入战队命令
        /// </summary>
        /// <param name="corps"></param>
        private void ApplyJoinCorpsInvoke(CorpsModel corps)
        {
            // A captain cannot apply to their own team. This comparison parses with long.Parse and
            // runs before the try block.
            if (long.Parse(corps.CorpsLeaderInfo.Value) == _player.Uid)
            {
                MetroMessageBox.Show("您已经是该战队队长，不能重复申请！", MetroMessageBoxButton.Common);
                return;
            }
            try
            {
                // The game id comes from the currently selected game, not from the team's
                // CorpsGameInfo.
                _iTeamService.ApplyTeam(int.Parse(SelectGame.Value), corps.CorpsId, ex => { InvokeExceptionAction(ex.Message); }, ApplyJoinCorpsResultAction);
            }
            catch (Exception exception)
            {
                ErrorDescription = exception.Message;
            }
        }
        /// <summary>
        /// 申请加入战队结果
        /// </summary>
        /// <param name="bytes"></param>
        private void ApplyJoinCorpsResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                Loger.Info($@"(Club)Apply Join Club is Success,Code:{respHeader.Code}");
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The confirmation only means the request was accepted. The captain's answer
                    // arrives later as a system message handled elsewhere.
                    MetroMessageBox.Show("已发送申请，战队长将在24小时内回复你!", MetroMessageBoxButton.Common);
                });
                return;
            }
            var expHeader = new RpcRespone<RpcError>();
            expHeader.Deserialize(ref bytes);
            ResDescription = expHeader.Body.ErrorMsg;
        }
        #endregion

        #region 邀请战队成员
        /// <summary>
        /// 邀请战队成员
        /// </summary>
        /// <param name="corps"></param>
        private void InviteCorpsMemberInvoke(CorpsModel corps)
        {
            if (corps != null)
            {
                try
                {
                    // The invite dialog gets the team and the club id and runs modally. This
                    // method returns only after it closes, and no list is reloaded afterwards.
                    InviteCropsViewModel viewModel = new InviteCropsViewModel(corps, _playerClubmodel.ClubID);
                    InviteCorpsMember view = new InviteCorpsMember(viewModel)
                    {
                        Owner = System.Windows.Application.Current.MainWindow
                    };
                    view.ShowDialog();
                }
                catch (Exception exception)
                {
                    ErrorDescription = exception.Message;
                }
            }
        }
        #endregion

        /// <summary>
        /// 是否含有申请操作
        /// </summary>
        public bool HaveApplayOperation{
            
            get{ return _haveApplayOperation; }
            set
            {
                // GetCorpsListResultAction sets this flag while loading the club list.
                _haveApplayOperation = value;
                this.OnPropertyChanged(()=>HaveApplayOperation); 
            }
        }

        /// <summary>
        /// 是否含有退出操作
        /// </summary>
        public bool HaveQuitOperation{
            
            get{ return _haveQuitOperation; }
            set
            {
                // GetMyCorpsListResultAction sets this flag while loading the player's own teams.
                _haveQuitOperation = value;
                this.OnPropertyChanged(()=>HaveQuitOperation); 
            }
        }

        #endregion
    }
}
