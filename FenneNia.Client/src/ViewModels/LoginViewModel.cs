/*
 * Drives the login window: it checks the typed account and password, connects to the configured
 * server and sends a login request, then parses the binary reply into a shared player model and
 * opens the main window. The commands bound by the view feed UserLoginInvoke, which passes through
 * VerifyUserInfo and LoginToServer; the server reply arrives in LoginRespAction, which fills
 * _player through InitPlayerInfo, saves it with SaveUserConfig, and hands it to ShowMainWindow.
 * IsLogging acts as the shared gate: it blocks repeated logins, and replies that arrive after a
 * cancel are ignored. Saved accounts are read from and written to a local XML config, and a
 * separate method queries an HTTP update service.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using HPSocketCS;
using Newtonsoft.Json;
using FenneNia.Client.Interfaces;
using FenneNia.Client.Properties;
using FenneNia.Client.Services;
using FenneNia.Client.ViewModels;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.Config.XmlConfig;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.NetCore;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Common.YtWindow;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Client.ViewModels
{
    /// <summary>
    /// View model for the login window. ICloseable lets the view close the window when RequestClose
    /// fires.
    /// </summary>
    public class LoginViewModel : BindableBase, ICloseable
    {
        #region 变量

        private const string StrLoginBtnText = "登 录";

        /// <summary>
        /// Holds the password as a SecureString bound from the view. It is converted to plain text
        /// only when validated, sent, or saved.
        /// </summary>
        private SecureString _userPassword = new SecureString();

        private bool _isLogging;

        private bool _isShowResult;

        private string _resultDescription;

        private ObservableCollection<UserConfigModel> _historyPlayers;

        /// <summary>
        /// Defaults to an empty model, so it is never null even when no saved accounts exist.
        /// </summary>
        private UserConfigModel _lastPlayer = new UserConfigModel();

        /// <summary>
        /// This one instance is reused for every login attempt and is later handed to
        /// MainWindowViewModel. Fields not overwritten by a later reply keep values from an earlier
        /// one.
        /// </summary>
        private readonly PlayerModel _player = new PlayerModel();

        private bool _isCheckVersion;

        private readonly IRefereeService _refereeService;

        #endregion

        #region 构造函数
        /// <summary>
        /// Order matters: saved accounts are loaded before the commands exist, so the history list
        /// is already filled when the view binds.
        /// </summary>
        public LoginViewModel()
        {
            _refereeService = new RefereeService();

            LoadUsersConfig();

            LoginCmd = new RelayCommand(UserLoginInvoke);
            DeletePlayerCmd = new RelayCommand<UserConfigModel>(DeletePlayerInvoke);
            CancelCmd = new RelayCommand(CancelLoginInvoke);
            // The hide command can run only while a result message is shown.
            HideResultCmd = new RelayCommand(HideLoginResultInvoke, () => IsShowResult);

            // Subscribes to the shared TCP client's connect event. The handler only accepts the
            // connection.
            SocketClient.Tcp.OnConnect += OnConnectEventHandler;
        }

        #endregion

        #region 事件

        public event EventHandler<System.EventArgs> RequestClose;

        #endregion

        #region Binding Properties

        /// <summary>
        ///     登录命令
        /// </summary>
        public ICommand LoginCmd { get; private set; }

        /// <summary>
        ///     取消
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>
        ///     删除历史账户
        /// </summary>
        public ICommand DeletePlayerCmd { get; private set; }

        /// <summary>
        ///     隐藏登录信息
        /// </summary>
        public ICommand HideResultCmd { get; private set; }

        /// <summary>
        ///     登录按钮文本
        /// </summary>
        public string LoginBtnText
        {
            get { return StrLoginBtnText; }
        }

        public bool IsCheckVersion
        {
            get { return _isCheckVersion; }
            set { SetProperty(ref _isCheckVersion, value); }
        }

        public UserConfigModel LastPlayer
        {
            get { return _lastPlayer; }
            // Plain setter with no change notification, so views see only the value present when
            // they bind.
            set { _lastPlayer = value; }
        }

        public string UserAccount { get; set; }

        public SecureString UserPassword
        {
            get { return _userPassword; }
            set { _userPassword = value; }
        }

        public bool IsRememberPwd { get; set; }

        public bool IsAutoLogin { get; set; }

        public bool IsLogging
        {
            get { return _isLogging; }
            set
            {
                SetProperty(ref _isLogging, value);
                // IsNotLogging is derived from the same field, so its change is raised here as
                // well; buttons bound to it re-enable when logging stops.
                OnPropertyChanged(() => IsNotLogging);
            }
        }

        public bool IsNotLogging
        {
            get { return !_isLogging; }
        }

        public bool IsShowResult
        {
            get { return _isShowResult; }
            set { SetProperty(ref _isShowResult, value); }
        }

        public string ResultDescription
        {
            get { return _resultDescription; }
            set { SetProperty(ref _resultDescription, value); }
        }

        public ObservableCollection<UserConfigModel> HistoryPlayers
        {
            get
            {
                // Created lazily on first access and never replaced, so bindings and
                // LoadUsersConfig always share the same collection.
                return _historyPlayers ?? (_historyPlayers = new ObservableCollection<UserConfigModel>());
            }
        }

        public string Version
        {
            get { return string.Format("V{0}", AssemblyInfoUtil.Version); }
        }

        #endregion

        #region Event Handler

        private HandleResult OnConnectEventHandler(TcpClient sender)
        {
            return HandleResult.Ok;
        }

        /// <summary>
        /// Checks the account first and the password second, and stops at the first failure. If
        /// both are empty, only the account message is shown.
        /// </summary>
        private bool VerifyUserInfo()
        {
            if (string.IsNullOrEmpty(UserAccount))
            {
                IsShowResult = true;
                ResultDescription = "用户名不能为空！";
                return false;
            }

            if (string.IsNullOrEmpty(UserPassword.ToPlainString()))
            {
                IsShowResult = true;
                ResultDescription = "密码不能为空！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Entry point of LoginCmd. It returns quietly while a login is already running or when
        /// validation fails; validation shows its own message.
        /// </summary>
        private void UserLoginInvoke()
        {
            //登录中禁止登录操作
            if (IsLogging)
            {
                return;
            }

            //验证用户名密码
            if (!VerifyUserInfo())
            {
                return;
            }

            //开始登录
            IsShowResult = false;
            IsLogging = true;

            // An account named "outernet", in any letter case, skips the server and opens the main
            // window with the player model left unfilled.
            if (UserAccount.Equals("outernet", StringComparison.OrdinalIgnoreCase))
            {
                //测试游戏广告用户
                ShowMainWindow();
                return;
            }

            //连接服务器，并开始登录
            LoginToServer();
        }

        /// <summary>
        /// Removes the saved account, then rebuilds the list. It is cleared first because
        /// LoadUsersConfig only appends, and rebuilding without clearing would duplicate entries.
        /// </summary>
        private void DeletePlayerInvoke(UserConfigModel model)
        {
            var utilInstance = UserConfigUtil.GetInstance();
            //删除本地配置文件
            utilInstance.DeletePlayerConfig(model);

            //重新加载数据列表
            HistoryPlayers.Clear();
            LoadUsersConfig();
        }

        /// <summary>
        /// Resets the flags before disconnecting. Because IsLogging is false, any login reply still
        /// in flight is dropped by LoginRespAction.
        /// </summary>
        private void CancelLoginInvoke()
        {
            IsLogging = false;
            IsShowResult = false;

            //关闭连接
            ClientService.Disconnect(true);
        }

        #endregion

        #region 方法

        /// <summary>
        /// Reads the server address and port from app settings and stamps the client version. It
        /// connects and, only when the connect result is true, sends the credentials with
        /// LoginRespAction as the reply handler.
        /// </summary>
        private async void LoginToServer()
        {
            //连接登录服务器
            string serverAddress = ConfigurationManager.AppSettings["address"];
            // The setting must parse as an unsigned 16-bit number (0–65535), or ushort.Parse
            // throws.
            ushort serverPort = ushort.Parse(ConfigurationManager.AppSettings["port"]);

            //获取当前版本信息
            ClientService.Version = AssemblyInfoUtil.Version.ToString();

            // ShowLoginResult serves as both of the connect callbacks, so any message they pass
            // appears in the result area and ends the logging state.
            var connResult = await ClientService.Connect(serverAddress, serverPort, ShowLoginResult, ShowLoginResult);
            if (connResult)
            {
                string userName = UserAccount;
                string password = this.UserPassword.ToPlainString();
                ClientService.Login(userName, password, ex => ShowLoginResult(ex.Message), LoginRespAction);
            }
        }

        /// <summary>
        /// Announces a version check over the messenger, then requests the update URL built by
        /// appending the client version to the configured base. It deserializes the JSON body into
        /// UpdaterResp. Any non-OK status or any exception, including the WebException
        /// HttpWebRequest raises for error statuses, yields null.
        /// </summary>
        public async Task<UpdaterResp> GetUpdaterInfo(string clientVersion)
        {
            Messenger.Default.Send(true, "CheckVersionMessage");
            HttpWebResponse response = null;

            try
            {
                string updateWeb = ConfigurationManager.AppSettings["updateWeb"];
                string url = updateWeb + clientVersion;
                Encoding encoding = Encoding.GetEncoding("utf-8");
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Accept = "text/html, application/xhtml+xml, */*";
                request.ContentType = "application/x-www-form-urlencoded";
                // Sets a three-second limit on the request.
                request.Timeout = 3000;
                WebResponse wr = await request.GetResponseAsync();
                response = (HttpWebResponse)wr;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (var myStreamReader = new StreamReader(response.GetResponseStream(), encoding))
                    {
                        var buttoms = myStreamReader.ReadToEnd();
                        var updateResp = JsonConvert.DeserializeObject<UpdaterResp>(buttoms);

                        return updateResp;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.ErrorFormat("(Client)Check Client Version Exception. {0}", ex.StackTrace);
                return null;
            }
            finally
            {
                // The response is closed in every path that obtained one, including after a failed
                // deserialize.
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Handles the raw login reply. An 18-byte header read at offset 4 decides the branch: code
        /// 200 parses a LoginResp, and any other code parses an RpcError whose message is shown and
        /// logged.
        /// </summary>
        private void LoginRespAction(byte[] bytes)
        {
            // A reply arriving after CancelLoginInvoke, or after an earlier failure has cleared
            // IsLogging, is discarded.
            if (!IsLogging)
            {
                return;
            }

            var headerKey = new byte[18];
            headerKey = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerKey);
            if (respHeader.Code == 200)
            {
                var result = new RpcRespone<LoginResp>();
                result.Deserialize(ref bytes);

                if (result.Body != null)
                {
                    //用户登录成功
                    ServiceBase.Init(result.Body.Uid);

                    // InitPlayerInfo must run before SaveUserConfig, which builds the saved record
                    // from _player's fields.
                    InitPlayerInfo(result.Body);

                    //保存本地物理配置文件
                    SaveUserConfig();

                    // If the socket dropped meanwhile, the method returns without showing anything
                    // and IsLogging stays true.
                    if (!SocketClient.Tcp.IsConnected)
                    {
                        return;
                    }

                    //登录成功，显示游戏主窗口
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowMainWindow));
                    return;
                }
                IsLogging = false;
                IsShowResult = true;
                ResultDescription = "用户数据错误！";
            }
            else
            {
                var result = new RpcRespone<RpcError>();
                result.Deserialize(ref bytes);

                // An error reply is expected to carry a body. ErrorMsg is read from it without a
                // null check.
                ResultDescription = result.Body.ErrorMsg;
                IsLogging = false;
                IsShowResult = true;
                LogerHepler.Loger.ErrorFormat("(Client)Login Failed. {0}", result.Body.ErrorMsg);
            }
        }

        #region Helper

        /// <summary>
        /// Shared failure sink for connect, login, and referee errors. It shows the message and
        /// ends the logging state so the login controls become usable again.
        /// </summary>
        private void ShowLoginResult(string message)
        {
            ResultDescription = message;
            IsShowResult = true;
            IsLogging = false;
        }

        private void HideLoginResultInvoke()
        {
            ResultDescription = string.Empty;
            IsShowResult = false;
        }

        /// <summary>
        /// Appends every entry from userconfig.xml to HistoryPlayers and selects the first as
        /// LastPlayer. With no entries, LastPlayer keeps its previous value. Failures are logged,
        /// not rethrown.
        /// </summary>
        private void LoadUsersConfig()
        {
            try
            {
                //读取助手
                var utilInstance = UserConfigUtil.GetInstance();
                var configs = utilInstance.LoadAllConfigs("userconfig.xml", typeof(UserConfigModel));
                //填充数据到列表
                foreach (var config in configs)
                {
                    HistoryPlayers.Add(config);
                }

                if (HistoryPlayers.Count > 0)
                {
                    LastPlayer = HistoryPlayers[0];
                }
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.ErrorFormat("(Client)Save Config Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the current player as a saved account. The flags are stored as 0 or 1 via
        /// Convert.ToInt32, and OnLine is always 1.
        /// </summary>
        private void SaveUserConfig()
        {
            try
            {
                //保存助手
                var utilInstance = UserConfigUtil.GetInstance();

                //待保存对象
                var usrConfig = new UserConfigModel
                {
                    Uid = _player.Uid,
                    UserName = _player.UserName,
                    AutoLogin = Convert.ToInt32(_player.IsAutoLogin),
                    LastLoginTime = _player.LastLoginTime,
                    OnLine = 1,
                    RememberPwd = Convert.ToInt32(_player.IsRememberPwd),
                };

                // The password is stored, encrypted through DescUtil, only when remember-password
                // was ticked. Otherwise UserPwd is left unset.
                if (_player.IsRememberPwd)
                {
                    usrConfig.UserPwd = FenneNia.Infrastructure.DescUtil.Encrypt(_player.Password.ToPlainString(), FenneNia.Infrastructure.DescUtil.GenerateKey());
                }

                //开始保存
                utilInstance.SaveConfig(usrConfig);
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.ErrorFormat("(Client)Save Config Exception. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Copies the login reply into _player. Level, experience, wealth, diamonds, and points
        /// change only when their sub-objects are present; otherwise earlier values remain.
        /// </summary>
        private void InitPlayerInfo(LoginResp body)
        {
            _player.IsSignIn = body.SignStatus;
            _player.Uid = body.Uid;
            _player.Type = (EnumPlayerType)body.Type;
            _player.MaxLevel = body.MaxLevel;
            _player.MatchCount = body.MatchCount;

            //设置性别头像名称
            if (body.UserName != null)
            {
                _player.UserName = body.UserName;
                _player.NickName = body.UserName;
            }
            else
            {
                _player.UserName = UserAccount;
                _player.NickName = UserAccount;
            }

            _player.MaxExperience = body.NextLevelExperience;
            // Keeps a reference to the bound SecureString rather than a plain-text copy;
            // SaveUserConfig converts it later.
            _player.Password = UserPassword;
            _player.AvatarId = body.AvatarId;
            _player.Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(body.AvatarId);
            _player.IsRememberPwd = IsRememberPwd;
            _player.IsAutoLogin = IsAutoLogin;
            // Formatted with the invariant culture, so the saved time string does not depend on
            // the machine's regional settings.
            _player.LastLoginTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            _player.Status.Id = 0;
            _player.ReceptionStatus = body.AcceptReception;

            if (body.ExperienceLevelInfo != null)
            {
                _player.Level = body.ExperienceLevelInfo.Level;
                _player.Experience = body.ExperienceLevelInfo.Experience;
            }

            if (body.WealthInfo != null)
            {
                _player.Wealth = body.WealthInfo.WealthNumber;
                _player.Diamond = body.WealthInfo.Diamond;
            }

            if (body.GamePointsInfo != null)
            {
                _player.Points = body.GamePointsInfo.Points;
            }

            // Referee accounts trigger an extra settings request. It is not awaited, so the login
            // flow continues while it runs.
            if (_player.Type == EnumPlayerType.Referee)
            {
                //裁判用户
                InitRefereeInfoAsync(body);
            }
        }

        /// <summary>
        /// Stores the referee history count at once. The URL and type arrive later through
        /// GetRefereeConfigRespAction, and a request error goes to ShowLoginResult.
        /// </summary>
        private void InitRefereeInfoAsync(LoginResp body)
        {
            _player.RefereeInfo.HistoryCount = body.RefereeHistoryCount;

            _refereeService.GetRefereeConfigReq(ex =>
            {
                ShowLoginResult(ex.Message);
            }, GetRefereeConfigRespAction);
        }

        /// <summary>
        /// Parses the referee settings reply with the same header layout as the login reply. On
        /// success it sets the referee URL and type on _player; an empty body or an error code is
        /// only logged, leaving those fields unchanged.
        /// </summary>
        private void GetRefereeConfigRespAction(byte[] bytes)
        {
            var headerKey = new byte[18];
            headerKey = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerKey);

            if (respHeader.Code == 200)
            {
                var result = new RpcRespone<GetRefereeSettingResp>();
                result.Deserialize(ref bytes);
                if (result.Body == null)
                {
                    LogerHepler.Loger.ErrorFormat("(Client)Referee Info Is Empty.");
                    return;
                }

                _player.RefereeInfo.Url = result.Body.Url;
                _player.RefereeInfo.Type = (EnumRefereeType)result.Body.UrlType;
            }
            else
            {
                var result = new RpcRespone<RpcError>();
                result.Deserialize(ref bytes);
                LogerHepler.Loger.ErrorFormat("(Client)Get Referee Info Failed. {0}", result.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Creates the main window around the shared _player and makes it the application's main
        /// window before RequestClose fires. The login window is then closed through the view's
        /// handler, if one is attached, and the new window is shown.
        /// </summary>
        private void ShowMainWindow()
        {
            var mainWindow = new MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.DataContext = new MainWindowViewModel(_player);
            //关闭登录窗口
            if (RequestClose != null)
                RequestClose(this, EventArgs.Empty);
            mainWindow.Show();
        }

        #endregion

        #endregion
    }
}
