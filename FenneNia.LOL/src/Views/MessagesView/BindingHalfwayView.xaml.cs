/*
 * Waits for the game to report the logged-in player and links that account. On load it launches
 * the game if no process with the configured name is running. It then starts a two-second
 * DispatcherTimer that opens the named shared-memory mapping on each tick. When the mapped block's
 * first four bytes are nonzero, it parses the JSON text into UserInfo.AccountModel. It then hands
 * off to the already-linked dialog or the success dialog. Cancel, the cross and a handled packet
 * each stop the timer.
 */
using MahApps.Metro.Controls;
using Newtonsoft.Json.Linq;
using System;
using Newtonsoft.Json;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.Infrastructure;
using FenneNia.LOL.Common;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// BindingHalfwayView.xaml 的交互逻辑
    /// </summary>
    public partial class BindingHalfwayView
    {
        /// <summary>
        /// Polling timer started in OnLoaded and stopped on every exit, so ticks do not outlive the
        /// dialog.
        /// </summary>
        private DispatcherTimer _pollTimer;
        private PromptMessageView _promptMessage;

        public BindingHalfwayView()
        {
            InitializeComponent();


        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            _pollTimer?.Stop();
            (Application.Current.MainWindow as MetroWindow)?.HideOverlay();
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _pollTimer?.Stop();
            Close();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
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

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Process[] processlist;
            try
            {
                // A launch happens only when no process has this name; a running game is reused.
                processlist = Process.GetProcessesByName(UserInfo.LOLProcessName);
                if (processlist.Length == 0)
                {
                    var lolGameSettingModel = UserSettingUtil.GetInstance().GetUserSetting();
                    Process.Start(lolGameSettingModel.LOLGamePath);
                }
            }
            catch (Exception ex)
            {
                // A missing or wrong path makes Process.Start throw. The handler then returns
                // before the overlay or the timer starts, so only the dialog's own buttons remain.
                iMessageBox.Show("没有正确设置游戏路径，请退出重新绑定。");
                return;
            }


            (Application.Current.MainWindow as MetroWindow)?.ShowOverlay();

            // Drops any earlier timer, so a second Loaded cannot leave two timers polling.
            if (_pollTimer != null)
            {
                _pollTimer.Stop();
                _pollTimer = null;
            }
            // TimeSpan(days, hours, minutes, seconds), so 0,0,0,2 gives a two-second interval.
            _pollTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 2) };
            _pollTimer.Tick += (tickSender, tickArgs) =>
            {
                var hFile = UserInfo.OpenFileMapping((uint)UserInfo.FileMapAccess.FileMapAllAccess, false, "LOL_LOCAL_PLAYER_INFO");
                var jsonText = UserInfo.MapViewOfFile(hFile, UserInfo.FileMapAccess.FileMapAllAccess, 0, 0, 0);

                // IntPtr.ToString gives "0" for a null pointer. A tick with no mapped view
                // therefore does nothing and tries again two seconds later.
                if (!jsonText.ToString().Equals("0"))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The first four bytes serve as a ready flag, and zero means no packet has
                        // been written yet. PtrToStringUni then reads UTF-16 text from the same
                        // address up to a null character.
                        var flagKey = Marshal.ReadInt32(jsonText);

                        if (flagKey == 0)
                        {
                            UserInfo.UnmapViewOfFile(jsonText);
                            UserInfo.CloseHandle(hFile);
                            return;
                        }
                        {
                            // The packet is taken before any dialog opens, so ticks during the
                            // dialog see no packet.
                            _pollTimer.Stop();
                            var loginDataPacket = (JObject)JsonConvert.DeserializeObject(Marshal.PtrToStringUni(jsonText));
                            UserInfo.RtlZeroMemory(jsonText, 4);

                            // Every key must be present and each numeric one must parse; PlayerID
                            // is parsed as long, the others as int.
                            UserInfo.AccountModel.RegionId = int.Parse(loginDataPacket["ServerID"].ToString());
                            UserInfo.AccountModel.RegionName = loginDataPacket["ServerName"].ToString();
                            UserInfo.AccountModel.PlayerId = long.Parse(loginDataPacket["PlayerID"].ToString());
                            UserInfo.AccountModel.NickName = loginDataPacket["PlayerName"].ToString();
                            UserInfo.AccountModel.Level = int.Parse(loginDataPacket["Level"].ToString());
                            UserInfo.AccountModel.TierLevel = loginDataPacket["RankLevel"].ToString();
                            UserInfo.AccountModel.Tier = loginDataPacket["RankCN"].ToString();

                            // A nickname already in AreaList means the account is linked. For
                            // example, a NickName equal to some entry's GameNickName leads to
                            // BingdingFailView, and no match leads to the success dialog.
                            var al = UserInfo.AreaList.FirstOrDefault(i => i.GameNickName == UserInfo.AccountModel.NickName);
                            if (al != null)
                            {
                                _pollTimer.Stop();
                                this.Close();
                                var view = new BingdingFailView { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                                view.ShowDialog();
                            }
                            else
                            {
                                // Flashes the main window before the success dialog opens.
                                FlashWindowHepler.StartFlash(Application.Current.MainWindow);
                                this.Close();
                                var view = new BingdingSuccessView { DataContext = DataContext, Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                                view.ShowDialog();
                            }
                            UserInfo.UnmapViewOfFile(jsonText);
                            UserInfo.CloseHandle(hFile);
                        }
                    });

                }
            };
            _pollTimer.Start();
        }

        /// <summary>
        /// Polling stops before the close, so no tick runs against a closed dialog.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _pollTimer?.Stop();
            this.Close();
        }

    }
}
