/*
 * A modal prompt that dims the main window and, while open, polls every two seconds for player
 * data that the running game publishes in a named shared-memory section. When data appears, it
 * parses the JSON and skips players already listed in UserInfo.AreaList by nickname. Otherwise it
 * flashes the main window, asks the user to confirm binding that account, and then stops polling.
 * The poller is held in _pollTimer and rebuilt on each load. Closing the dialog removes the
 * dim.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FenneNia.Infrastructure;
using FenneNia.LOL.Common;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     窗体
    /// </summary>
    public partial class PromptMessageView
    {
        #region Private Fields

        /// <summary>
        /// Polling timer created in OnLoaded; it stops just before the confirmation box is shown,
        /// or when the dialog closes.
        /// </summary>
        private DispatcherTimer _pollTimer;
        private PromptMessageView _promptMessage;

        #endregion Private Fields

        #region Public Constructors

        public PromptMessageView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null) mainWindow.ShowOverlay();

            // An earlier timer is stopped first, so a repeated Loaded event never leaves two
            // pollers ticking.
            if (_pollTimer != null)
            {
                _pollTimer.Stop();
                _pollTimer = null;
            }
            _pollTimer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 2)};
            _pollTimer.Tick += (tickSender, tickArgs) =>
            {
                // Opens the named section and maps a read view of all of it, since the size
                // argument is 0.
                var ptr = UserInfo.OpenFileMapping(0x80000000, false, "LOL_LOCAL_PLAYER_INFO");
                var jsonText = UserInfo.MapViewOfFile(ptr, UserInfo.FileMapAccess.FileMapRead, 0, 0, 0);
                // A zero pointer prints as "0", so ticks do nothing until the game has created and
                // filled the section.
                if (!jsonText.ToString().Equals("0"))
                {
                    // DispatcherTimer ticks already run on the UI thread, so this Invoke executes
                    // synchronously.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The view is read as a null-terminated UTF-16 string. A missing
                        // ServerName, PlayerName or RankLevel key makes the indexer return null
                        // and ToString throw. RankCN and RankLevel are joined without a separator,
                        // and a Level of 30 gives "LV30".
                        var jObject = (JObject) JsonConvert.DeserializeObject(Marshal.PtrToStringUni(jsonText));
                        string serverInfo = jObject["ServerName"].ToString();
                        string playerName = jObject["PlayerName"].ToString();
                        string rankLevel = jObject["RankCN"] + jObject["RankLevel"].ToString();
                        string rankLevelInfo = "LV" + jObject["Level"];
                        // For a nickname already in AreaList, the tick returns before the prompt
                        // and without stopping the timer, so polling continues.
                        var user = UserInfo.AreaList.FirstOrDefault(i => i.GameNickName == playerName);
                        if (user != null)
                            return;
                        FlashWindowHepler.StartFlash(Application.Current.MainWindow);
                        if (_promptMessage != null)
                            _promptMessage.Close();
                        // MessageBox.Show blocks until the user answers, so the timer is stopped
                        // before the box opens.
                        _pollTimer.Stop();
                        MessageBox.Show("区服信息：" + serverInfo + "\r\n" +
                                        "玩家ID：" + playerName + "\r\n" +
                                        "段位信息：" + rankLevel + "\r\n" +
                                        "玩家等级：" + rankLevelInfo + "\r\n\r\n" +
                                        "确认账户信息并绑定吗？", "绑定账户确认", MessageBoxButton.OKCancel);
                    });
                }
                if (jsonText != IntPtr.Zero) UserInfo.UnmapViewOfFile(jsonText);
                if (ptr != IntPtr.Zero) UserInfo.CloseHandle(ptr);
            };
            _pollTimer.Start();
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            if (_pollTimer != null) _pollTimer.Stop();
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null) mainWindow.HideOverlay();
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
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
            }
        }

        /// <summary>
        /// 关闭消息窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Opens the prompt modally; every value of i reaches the same ShowDialog call, which
        /// returns once the window closes.
        /// </summary>
        public void iShowDialog(int i)
        {
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    break;
            }
            ShowDialog();
        }

        #endregion Public Methods
    }
}
