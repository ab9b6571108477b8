/*
 * Hosts the wait-for-streamer dialog as a MetroWindow that dims the main window while open. Its
 * view model is created on Loaded, not in the constructor, and is given this window as its View so
 * a cancel reply can close it. On Closing the view model's timer is torn down and the main
 * window's overlay is removed. CloseTvGreetingsView runs Close on the application dispatcher, so a
 * network reply can close the dialog.
 */
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Client.Interfaces;
using FenneNia.Client.ViewModels;
using FenneNia.Domain.Models;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// TvGreetings.xaml 的交互逻辑
    /// </summary>
    public partial class TvGreetingsView : MetroWindow, ITvGreetingsView
    {
        /// <summary>
        /// 主播接待View Model
        /// </summary>
        private TvGreetingsViewModel _vm;
        private PlayerModel _player;

        public TvGreetingsView(PlayerModel playerModel)
        {
            InitializeComponent();
            _player = playerModel;
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Because the view model is built here, _vm stays null if the window closes before it
            // loads.
            DataContext = new TvGreetingsViewModel(_player);
            _vm = DataContext as TvGreetingsViewModel;
            if (_vm != null) _vm.View = this;
            var myWindow = Application.Current.MainWindow as MetroWindow;
            // The overlay is shown only over a visible main window, but OnClosing hides it without
            // checking visibility.
            if (myWindow != null && myWindow.Visibility == Visibility.Visible)
                myWindow.ShowOverlay();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // If the window never loaded, there is no timer to tear down, and the overlay was
            // never shown.
            if (_vm == null) return;
            // ReSetTime stops the countdown, so OnTick never changes properties after the dialog
            // is gone.
            _vm.ReSetTime();
            var myWindow = Application.Current.MainWindow as MetroWindow;
            if (myWindow != null) myWindow.HideOverlay();
        }

        /// <summary>
        /// 关闭视图
        /// </summary>
        public void CloseTvGreetingsView()
        {
            // Invoke waits until Close has run on the UI thread, so the Closing handler above has
            // already fired when this returns.
            Application.Current.Dispatcher.Invoke(Close);
        }
    }
}
