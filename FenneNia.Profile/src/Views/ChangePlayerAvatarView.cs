/*
 * Modal dialog for choosing an avatar: it builds its view model from the given player, dims the
 * main window with an overlay while open, and closes itself when the view model raises
 * RequestClose.
 */
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Profile.ViewModels;

namespace FenneNia.Profile.Views
{
    /// <summary>
    /// Interaction logic for ChangePlayerAvatarView.xaml
    /// </summary>
    public partial class ChangePlayerAvatarView
    {
        public ChangePlayerAvatarView(PlayerModel player)
        {
            InitializeComponent();
            DataContext = new ChangePlayerAvatarViewModel(player);
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var window = Application.Current.MainWindow as MetroWindow;


            // The overlay is shown only when the main window is a visible MetroWindow, while
            // closing hides it on any MetroWindow.
            if (window != null &&
                window.Visibility == Visibility.Visible)
            {
                window.ShowOverlay();
            }

            var closeable = DataContext as ICloseable;

            if (closeable != null)
            {
                // Subscribed on Loaded, so a RequestClose raised before the window loads does not
                // close it.
                closeable.RequestClose += (_, __) => Close();
            }
        }


        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var window = Application.Current.MainWindow as MetroWindow;

            if (window != null)
            {
                window.HideOverlay();
            }
        }
    }
}
