/*
 * Hosts an ExchangeViewModel for the given player in a dialog that dims the main window with an
 * overlay while open. It records whether an overlay was already showing when it loaded, and only
 * adds and removes the overlay itself if none was there, so it does not clear an overlay owned by
 * another dialog. Disabling the window closes it.
 */
using System.ComponentModel;
using System.Windows;
using FenneNia.Client.ViewModels;
using FenneNia.Domain.Models;
using MahApps.Metro.Controls;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// ExchangeView.xaml 的交互逻辑
    /// </summary>
    public partial class ExchangeView 
    {
        private bool _overlayVisible;
        public ExchangeView(PlayerModel player)
        {
            InitializeComponent();            
            Loaded += OnLoaded;
            Closing += OnClosing;
            var viewModel = new ExchangeViewModel(player);
            DataContext = viewModel;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null && mainWindow.Visibility == Visibility.Visible)
            {
                // The existing overlay is recorded only when the main window is visible. Otherwise
                // _overlayVisible stays false, so the next block still shows the overlay.
                _overlayVisible = mainWindow.IsOverlayVisible();
            }
            if (mainWindow != null && !_overlayVisible)
            {
                mainWindow.ShowOverlay();
            }
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null && !_overlayVisible)
            {
                mainWindow.HideOverlay();
            }
        }

        private void MetroWindow_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any change to disabled closes the dialog at once.
            if (!(bool)e.NewValue)
                Close();
        }
    }
}
