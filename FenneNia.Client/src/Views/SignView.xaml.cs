/*
 * A plain WPF window whose load and closing handlers show and hide the main MetroWindow's overlay,
 * so the main window is dimmed while this window is open. Releasing the mouse on the close grid
 * closes the window, and closing raises the Closing event that OnClosing handles.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// SignView.xaml 的交互逻辑
    /// </summary>
    public partial class SignView : Window
    {
        public SignView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var myWindow = Application.Current.MainWindow as MetroWindow;
            // Unlike TvGreetingsView, this shows the overlay even when the main window is not
            // visible.
            if (myWindow != null)
                myWindow.ShowOverlay();
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var myWindow = Application.Current.MainWindow as MetroWindow;
            if (myWindow != null)
                myWindow.HideOverlay();
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Close raises Closing, and that event's handler removes the overlay.
            Close();
        }
    }
}
