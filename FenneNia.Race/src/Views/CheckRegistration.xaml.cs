/*
 * Dialog window that builds its own CheckRegistrationViewModel, dims the main window with an
 * overlay while open, closes when the view model raises RequestClose and removes the overlay on
 * closing. Unlike the individual-register dialog it releases nothing on close. It also handles the
 * preview mouse wheel of a member list by raising a fresh wheel event on that list.
 */
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Race.ViewModels;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// CheckRegistration.xaml 的交互逻辑
    /// </summary>
    public partial class CheckRegistration : MetroWindow
    {
        public CheckRegistration()
        {
            InitializeComponent();
            DataContext = new CheckRegistrationViewModel();
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        /// <summary>
        /// OnLoaded
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The overlay appears only when the main window is a MetroWindow.
            var mw = Application.Current.MainWindow as MetroWindow;
            if (mw != null)
                mw.ShowOverlay();

            var closeable = DataContext as ICloseable;
            if (closeable != null)
            {
                closeable.RequestClose += (_, __) => Close();
            }

        }

        /// <summary>
        /// OnClosing
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var mw = Application.Current.MainWindow as MetroWindow;
            if (mw != null)
                mw.HideOverlay();
        }

        /// <summary>
        /// Does nothing unless the sender is a ListBox. Copies device, timestamp and delta into new
        /// arguments and raises the bubbling MouseWheelEvent on the list box itself, with it as
        /// Source; the original preview event is left unhandled.
        /// </summary>
        private void LstMenmbers_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scrollView = sender as System.Windows.Controls.ListBox;
            if (scrollView == null)
                return;
            var arg = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sender
            };
            scrollView.RaiseEvent(arg);
        }
    }
}
