/*
 * 匹配流程界面。加载时把自己交给 MatchFlowViewModel 作为 View。ShowReadyView、CloseReadyView 由
 * 网络线程调用，所以都转到界面线程执行；准备窗口不是模态的，全部准备的推送到达时由 CloseReadyView 关闭。
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenneNia.Domain.Models;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Hearthstone.ViewModels.Match;

namespace FenneNia.Hearthstone.Views
{
    public partial class MatchFlowView : UserControl, IMatchFlowView
    {
        /// <summary>
        /// Holds the ready window that is currently open, or null. It is written only inside
        /// dispatched actions, so all access happens on the UI thread.
        /// </summary>
        private MatchReadyView _readyView;

        public MatchFlowView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        public void ShowReadyView()
        {
            // BeginInvoke queues the work and returns at once, so the network thread is never
            // held. A close queued later runs after this action.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var readyVm = new MatchReadyViewModel();
                _readyView = new MatchReadyView
                {
                    DataContext = readyVm,
                    Owner = Application.Current.MainWindow
                };
                // The countdown starts before Show, and since the window is not modal, Show
                // returns at once.
                readyVm.TimeStart();
                _readyView.Show();
            }));
        }

        public void CloseReadyView()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_readyView == null)
                {
                    return;
                }
                var readyVm = _readyView.DataContext as MatchReadyViewModel;
                // The timer is stopped only while time remains; once RemainingTime has reached
                // zero, it is left alone.
                if (readyVm != null && readyVm.RemainingTime > 0)
                {
                    readyVm.TimeStop();
                }
                _readyView.Close();
                // Clearing the field makes a second CloseReadyView do nothing.
                _readyView = null;
            }));
        }

        public void ShowPunishmentView(PunishmentModel mode)
        {
            // This window is modal and shown inside Invoke, unlike the ready window, so the caller
            // waits until it closes.
            Dispatcher.Invoke(() =>
            {
                var view = new PunishmentView
                {
                    DataContext = new PunishmentViewModel(mode),
                    Owner = Application.Current.MainWindow
                };
                view.ShowDialog();
            });
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MatchFlowViewModel;
            if (vm != null)
            {
                vm.View = this;
            }
        }
    }
}
