/*
 * Window listing players who applied to join a club. It dims the main window from Loaded until
 * Closing, and asks its view model for the applications of the given club.
 */
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Club.ViewModels;
using FenneNia.Domain.Models;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 查看申请加入俱乐部玩家列表
    /// </summary>
    public partial class ApplayJoinView : MetroWindow
    {
        public ApplayJoinView(PlayerModel player, ApplayPlayerViewModel applayDataModel, long currentClubId)
        {
            InitializeComponent();
            this.DataContext = applayDataModel;
            this.Loaded += OnLoaded;
            this.Closing += OnClosing;
            // The refresh is requested during construction, before the window has loaded.
            applayDataModel.RefreshApplay(currentClubId);
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var owningWindow = Application.Current.MainWindow as MetroWindow;

            if (owningWindow != null)
            {
                owningWindow.ShowOverlay();
            }
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var owningWindow = Application.Current.MainWindow as MetroWindow;

            if (owningWindow != null)
            {
                owningWindow.HideOverlay();
            }
        }
    }
}
