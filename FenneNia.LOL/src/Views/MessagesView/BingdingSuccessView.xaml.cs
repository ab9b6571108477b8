/*
 * Last linking dialog, showing the player values that the polling dialog stored in
 * UserInfo.AccountModel. It stays above other windows and dims the main window, and both buttons
 * and the cross only close it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using FenneNia.LOL.Common;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// BingdingSuccessView.xaml 的交互逻辑
    /// </summary>
    public partial class BingdingSuccessView
    {
        public BingdingSuccessView()
        {
            InitializeComponent();
            // Keeps the result above other windows while it is open.
            this.Topmost = true;
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            (Application.Current.MainWindow as MetroWindow)?.HideOverlay();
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
                // ignored
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            (Application.Current.MainWindow as MetroWindow)?.ShowOverlay();
            // The text is built only when AccountModel exists; otherwise the label stays empty.
            // Tier and TierLevel are joined with no separator, so Tier "X" and TierLevel "2" show
            // as "X2". Blank lines separate the three rows.
            if (UserInfo.AccountModel != null)
                labText.Content = "玩家ID：" + UserInfo.AccountModel.NickName +
                                  "\r\n\r\n段位信息：" + UserInfo.AccountModel.Tier + UserInfo.AccountModel.TierLevel +
                                  "\r\n\r\n玩家等级：" + UserInfo.AccountModel.Level;

        }


        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
           Close();
        }
    }
}
