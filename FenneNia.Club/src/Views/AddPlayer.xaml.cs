/*
 * Window for adding a player, bound to an AddNewPlayerViewModel, that dims the main window while
 * it is open. The overlay is shown on Loaded and hidden on Closing.
 */
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Club.ViewModels;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// AddPlayer.xaml 的交互逻辑
    /// </summary>
    public partial class AddPlayer : MetroWindow
    {
        public AddPlayer(AddNewPlayerViewModel dataViewModel)
        {
            InitializeComponent();
            this.DataContext = dataViewModel;
            this.Loaded += OnLoaded;
            this.Closing += OnClosing;
           
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The overlay applies only when the application's main window is a MetroWindow;
            // otherwise nothing happens.
            var owningWindow = Application.Current.MainWindow as MetroWindow;

            if (owningWindow != null)
            {
                owningWindow.ShowOverlay();
            }
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // Mirrors OnLoaded, so each overlay shown is hidden again when this window closes.
            var owningWindow = Application.Current.MainWindow as MetroWindow;

            if (owningWindow != null)
            {
                owningWindow.HideOverlay();
            }
        }
    }
}
