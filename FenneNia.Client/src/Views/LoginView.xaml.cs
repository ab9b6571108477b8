/*
 * Runs the login window: on Loaded it caches the LoginViewModel, fills the password box and
 * checkboxes from the selected history account, and starts an asynchronous server version check.
 * The check leaves its result in fields (_updaterResp, both versions, _isUpdate, _isNeedUpdate,
 * _isOutLine) that BtnLogin_OnClick reads to refuse, recheck or run LoginCmd. The view model's
 * IsCheckVersion, set over the "CheckVersionMessage" messenger channel, and its IsLogging let a
 * login asked for during the check run once the check ends. A forced or accepted update launches
 * the updater and kills this process.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MahApps.Metro.Controls;
using FenneNia.Client.ViewModels;
using FenneNia.Client.Properties;
using FenneNia.Config.Models;
using FenneNia.Domain.Entity.Main;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.Messaging;
using FenneNia.UI.Controls;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : MetroWindow
    {
        #region 字段

        /// <summary>
        /// Mask character; PwdBox gets as many of these as the password has characters, while the
        /// real password goes to the view model as a SecureString.
        /// </summary>
        private const char PwdChar = '●';
        /// <summary>
        /// Read from DataContext only in InitData, so handlers that fire before Loaded find it null
        /// and return early.
        /// </summary>
        private LoginViewModel _vm;
        //是否离线
        private bool _isOutLine;
        //是否已选择暂不更新
        private bool _isUpdate;
        //是否有新版本
        private bool _isNeedUpdate;
        //当前版本
        private Version _currentVersion;
        //服务器版本
        private Version _serverVersion;
        // 更新信息
        private UpdaterResp _updaterResp;

        #endregion

        #region 构造函数

        public LoginView()
        {
            InitializeComponent();

            DataContext = new LoginViewModel();

            Loaded += OnLoaded;
            Closing += OnClosing;
            KeyDown += OnKeyDown;
            // Enter in the account box and password box is handled there and marked Handled, so
            // the bubbling KeyDown no longer reaches the window's OnKeyDown and LoginCmd doesn't
            // run twice.
            AccountCombo.KeyDown += AccountComboOnKeyDown;
            AccountCombo.SelectionChanged += AccountComboOnSelectionChanged;
            PwdBox.KeyDown += PwdBoxOnKeyDown;
            PwdBox.PasswordChanged += PwdBoxOnPasswordChanged;
            // The ComboBox's editable text box is a template part, so its TextChanged is caught
            // here as a bubbling routed event, with the inner TextBox as OriginalSource.
            AccountCombo.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(EditBoxOnTextChanged));
        }

        #endregion

        #region 事件

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            InitData();
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Called from InitData and again from BtnLogin_OnClick after an optional update was
        /// declined. A code 200 reply refuses login when the local version is not lower, starts the
        /// updater when the update is forced, and otherwise asks; a 302 reply sets _isNeedUpdate
        /// and may auto-login. A null reply or any other code leaves the version and update flags
        /// untouched.
        /// </summary>
        private async void CheckUpdate()
        {
            // Makes the view model's IsCheckVersion follow each bool sent on this channel; this
            // method sends false to end the checking state.
            Messenger.Default.Register<bool>(this, "CheckVersionMessage", NotifyCheckVersionAction);

            var currentVersion = AssemblyInfoUtil.Version;
            _updaterResp = await _vm.GetUpdaterInfo(currentVersion.ToString());
            if (_updaterResp != null)
            {
                if (_updaterResp.Code == 200)
                {
                    _currentVersion = currentVersion;
                    _serverVersion = new Version(_updaterResp.t.Version);
                    if (_currentVersion >= _serverVersion)
                    {
                        MetroMessageBox.Show("当前版本大于服务器版本无法登录！");
                        _vm.IsLogging = false;
                        return;
                    }
                    if (_updaterResp.t.ForceUpdate)
                    {
                        StartUpdate(_updaterResp);
                    }
                    else
                    {
                        Messenger.Default.Send(false, "CheckVersionMessage");
                        Application.Current.MainWindow = this;
                        var result = MetroMessageBox.Show("提示", "有新版本发布是否更新？", MetroMessageBoxButton.YesNo);
                        _vm.IsLogging = false;
                        if (result == MetroMessageBoxResult.Yes)
                        {
                            StartUpdate(_updaterResp);
                        }
                        else
                        {
                            // Declining sets _isUpdate, so the next login click reruns this check
                            // and asks again instead of logging in.
                            _isUpdate = true;
                        }
                    }
                }
                else if (_updaterResp.Code == 302)
                {
                    _isOutLine = false;
                    // BtnLogin_OnClick runs LoginCmd directly only when this flag is set.
                    _isNeedUpdate = true;
                    Messenger.Default.Send(false, "CheckVersionMessage");
                    //自动登录：上次的账户已填入，版本检查放行后如点击登录
                    if (Convert.ToBoolean(_vm.LastPlayer.AutoLogin))
                    {
                        _vm.LoginCmd.Execute(null);
                    }
                }
            }
            // Runs a login that was asked for while the check was in flight, since
            // BtnLogin_OnClick sets IsLogging whenever IsCheckVersion was true.
            if (_vm.IsLogging && !_vm.IsCheckVersion)
            {
                _vm.LoginCmd.Execute(null);
            }
        }

        private void NotifyCheckVersionAction(bool parameter)
        {
            _vm.IsCheckVersion = parameter;
        }
        /// <summary>
        /// Hands off to FenneNia.Updater.exe with one space-separated argument string (current
        /// version, server version, description, URL, working directory, MD5), then kills this
        /// process at once.
        /// </summary>
        private void StartUpdate(UpdaterResp updaterResp)
        {
            try
            {
                var arg = new StringBuilder();
                arg.Append(AssemblyInfoUtil.Version + " ");
                arg.Append(updaterResp.t.Version + " ");
                arg.Append(updaterResp.t.Desc + " ");
                arg.Append(updaterResp.t.Url + " ");
                // Spaces become '|' so the directory stays a single argument: D:\My Games\Client
                // is passed as D:\My|Games\Client.
                arg.Append(Environment.CurrentDirectory.Replace(" ", "|") + " ");
                arg.Append(updaterResp.t.Md5);
                Process.Start("FenneNia.Updater.exe", arg.ToString());
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                // If the updater can't be started, the error is logged and the application shuts
                // down instead of returning to the login.
                LogerHepler.Loger.Error(ex.StackTrace);
                Application.Current.Shutdown();
            }
        }
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            //回车登录
            var model = DataContext as LoginViewModel;
            model?.LoginCmd.Execute(null);
            e.Handled = true;
        }

        private void AccountComboOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            var model = DataContext as LoginViewModel;
            model?.LoginCmd.Execute(null);
            e.Handled = true;
        }

        private void PwdBoxOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            var model = DataContext as LoginViewModel;
            model?.LoginCmd.Execute(null);
            e.Handled = true;
        }

        private void AccountComboOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            if (!(comboBox.SelectedItem is UserConfigModel model))
                return;

            SetCtrlsAndVmValueWithOutName(model);

            //Account New Selection Changed ComboBox Set Text
            if (!(comboBox.Template.FindName("PART_EditableTextBox", comboBox) is TextBox editBox))
                return;

            // Writing Text raises TextChanged, so EditBoxOnTextChanged finds the same entry by
            // name; the caret is then put after the last character.
            editBox.Focus();
            editBox.Text = model.UserName;
            editBox.SelectionStart = editBox.Text.Length;
        }

        /// <summary>
        /// Keeps the password and checkboxes in step with the typed name. With history [a, b] and
        /// text "b", the first pass applies a blank model named "b", the second matches b, applies
        /// its saved password and flags and breaks; with no match the blank model stays. Empty text
        /// clears everything and refocuses the box.
        /// </summary>
        private void EditBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(e.OriginalSource is TextBox textBox))
                return;

            if (_vm == null)
                return;

            if (_vm.HistoryPlayers.Count == 0)
            {
                SetCtrlsAndVmValueWithOutName(new UserConfigModel { UserName = textBox.Text, UserPwd = string.Empty, RememberPwd = 0, AutoLogin = 0 });
            }
            else
            {
                foreach (var userConfigModel in _vm.HistoryPlayers)
                {
                    // Matching is case-sensitive under the current culture, and empty text never
                    // matches.
                    if (!string.IsNullOrEmpty(textBox.Text) && userConfigModel.UserName.Equals(textBox.Text, StringComparison.CurrentCulture))
                    {
                        SetCtrlsAndVmValueWithOutName(userConfigModel);
                        break;
                    }
                    else
                    {
                        SetCtrlsAndVmValueWithOutName(new UserConfigModel { UserName = textBox.Text, UserPwd = string.Empty, RememberPwd = 0, AutoLogin = 0 });
                    }
                }
            }

            if (string.IsNullOrEmpty(textBox.Text))
            {
                SetCtrlsAndVmValueWithOutName(new UserConfigModel { UserName = string.Empty, UserPwd = string.Empty, RememberPwd = 0, AutoLogin = 0 });
                textBox.Focus();
            }
        }

        private void PwdBoxOnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var passworBox = (PasswordBox)sender;
            if (passworBox == null)
                return;

            if (_vm == null)
                return;

            // Each change copies the whole box contents into the view model; setting
            // PwdBox.Password in code, as with the mask, lands here too.
            _vm.UserPassword = passworBox.Password.ToSecureString();
        }

        #endregion

        #region Buttons Click Events

        /// <summary>
        /// Acts on what CheckUpdate left behind: a non-lower local version is refused; while
        /// IsCheckVersion is set the click sets IsLogging for CheckUpdate's tail; a null reply
        /// shows a server or network error and sets the offline flag; after a 302 reply LoginCmd
        /// runs; after a declined update the check reruns. Otherwise the click does nothing here.
        /// </summary>
        private void BtnLogin_OnClick(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
                return;

            // Both versions stay null until a code 200 reply, so before that this check is
            // skipped.
            if (_currentVersion != null && _serverVersion != null && _currentVersion >= _serverVersion)
            {
                MetroMessageBox.Show("当前版本号大于服务器版本无法登录！");
                _vm.IsLogging = false;
                return;
            }

            if (_vm.IsCheckVersion)
            {
                _vm.IsLogging = true;
            }

            if (_updaterResp == null)
            {
                _vm.ResultDescription = "服务器错误或网络未连接";
                _vm.IsShowResult = true;
                _isOutLine = true;
                _vm.IsLogging = false;
            }

            if (!_vm.IsCheckVersion && !_isOutLine)
            {
                if (!_isNeedUpdate)
                {
                    if (_isUpdate)
                    {
                        CheckUpdate();
                        return;
                    }
                }
                else
                {
                    _vm.LoginCmd.Execute(null);
                }
            }
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            _vm.CancelCmd.Execute(null);
        }

        /// <summary>
        /// The URL comes from the registerweb appSetting and opens through the shell; a missing key
        /// or a failed start lands in the catch, which logs and asks the user to register on the
        /// website.
        /// </summary>
        private void LinkRegister_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var registerHtml = ConfigurationManager.AppSettings["registerweb"];
                Process.Start(registerHtml);
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.ErrorFormat("(Client)Open register website exception. {0}", ex.Message);
                MetroMessageBox.Show("提示", "打开注册页面异常，请直接到官网进行注册！");
            }
        }

        private void LinkForgotPwd_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var forgotPwdHtml = ConfigurationManager.AppSettings["forgotweb"];
                Process.Start(forgotPwdHtml);
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.ErrorFormat("(Client)Open forgot password website exception. {0}", ex.Message);
                MetroMessageBox.Show("提示", "打开忘记密码页面异常，请直接到官网进行取回密码操作！");
            }
        }

        private void ChkRemeberPwd_OnClick(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            var isPressed = checkBox.IsChecked;
            if (isPressed != null)
                _vm.IsRememberPwd = checkBox.IsChecked.Value;
        }

        private void ChkAutoLogin_OnClick(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            var isPressed = checkBox.IsChecked;
            if (isPressed != null)
                _vm.IsAutoLogin = checkBox.IsChecked.Value;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// Set values to cotrols without set account name textbox.
        /// </summary>
        /// <param name="model"></param>
        private void SetCtrlsAndVmValueWithOutName(UserConfigModel model)
        {
            if (model == null)
                return;

            var pwd = DescUtil.Decrypt(model.UserPwd, DescUtil.GenerateKey());
            // Setting the box raises PasswordChanged, which writes the mask into _vm.UserPassword;
            // the assignment below runs later and replaces it with the real password, so this
            // order must stay.
            PwdBox.Password = new string(PwdChar, pwd.Length);
            // Setting IsChecked in code raises no Click, so the view model flags are set
            // explicitly below; a nonzero value converts to true.
            ChkRemeberPwd.IsChecked = Convert.ToBoolean(model.RememberPwd);
            ChkAutoLogin.IsChecked = Convert.ToBoolean(model.AutoLogin);

            if (_vm == null)
                return;

            _vm.UserAccount = model.UserName;
            _vm.UserPassword = pwd.ToSecureString();
            _vm.IsRememberPwd = Convert.ToBoolean(model.RememberPwd);
            _vm.IsAutoLogin = Convert.ToBoolean(model.AutoLogin);
        }

        #endregion

        /// <summary>
        /// The _vm guard makes calls after the first successful one return, so RequestClose is
        /// subscribed and CheckUpdate started once.
        /// </summary>
        public void InitData()
        {
            if (_vm != null)
            {
                return;
            }

            _vm = DataContext as LoginViewModel;
            if (_vm == null)
                return;

            var viewModel = DataContext as ICloseable;
            if (viewModel != null)
            {
                viewModel.RequestClose += (_, __) => Close();
            }

            // Focus goes to the account box when it is empty and to the login button when a
            // password is present; when both apply, the later call wins.
            if (string.IsNullOrEmpty(AccountCombo.Text))
                AccountCombo.Focus();

            var length = _vm.UserPassword.Length;
            // PwdBoxOnPasswordChanged also copies this mask into _vm.UserPassword; the history
            // fill below replaces it when an entry is selected.
            PwdBox.Password = new string(PwdChar, length);
            if (!string.IsNullOrEmpty(PwdBox.Password)) BtnLogin.Focus();

            //上次登录的账户填入界面与ViewModel
            if (AccountCombo.SelectedItem is UserConfigModel lastPlayer)
                SetCtrlsAndVmValueWithOutName(lastPlayer);

            CheckUpdate();
        }

        private void GridRoot_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button still down; any exception it raises is swallowed so a
            // failed drag doesn't end the window.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            try
            {
                DragMove();
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
