/*
 * The player settings dialog, opened by the main window's settings command and by the
 * "OpenSettingView" message with the part of the settings to show. It dims the main window while
 * open like the other dialogs. Its view model closes it through RequestClose; on closing, edited
 * local settings are saved after their game paths pass the check, and the values the server holds
 * are sent.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Client.ViewModels;
using FenneNia.Domain;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// PlayerSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class PlayerSettingView : MetroWindow
    {
        private readonly PlayerSettingViewModel _vm;
        private bool _overlayVisible;

        public PlayerSettingView(EnumSettingType settingType, PlayerModel player)
        {
            InitializeComponent();

            _vm = new PlayerSettingViewModel(player);
            _vm.RequestClose += (_, __) => Close();
            DataContext = _vm;

            //游戏相关的设置打开游戏设置页
            switch (settingType)
            {
                case EnumSettingType.Game:
                case EnumSettingType.GameInfo:
                case EnumSettingType.Hearthstone:
                case EnumSettingType.HsSetting:
                case EnumSettingType.GameSetting:
                    SettingTabs.SelectedIndex = 1;
                    break;
                default:
                    SettingTabs.SelectedIndex = 0;
                    break;
            }

            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null && mainWindow.Visibility == Visibility.Visible)
            {
                _overlayVisible = mainWindow.IsOverlayVisible();
            }
            if (mainWindow != null && !_overlayVisible)
            {
                mainWindow.ShowOverlay();
            }
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            try
            {
                if (_vm.IsUserChanged() && _vm.CheckGameFilePath())
                {
                    _vm.SaveUserSettingOnLocal();
                }
                _vm.SaveUserSettingOnServer();
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Setting)Save Setting Exception. {0}", ex.StackTrace);
            }

            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null && !_overlayVisible)
            {
                mainWindow.HideOverlay();
            }
        }
    }
}
