/*
 * First step of account linking. This modal dims the main window while it is open. Confirm closes
 * it and opens the waiting dialog that polls for the logged-in player, and cancel or the corner
 * cross only close it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// BindingConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class BindingConfirm
    {
        public BindingConfirm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every close path passes through here, including the hand-off in Button_Click_1, so the
        /// overlay that OnLoaded shows is always lifted.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            (Application.Current.MainWindow as MetroWindow)?.HideOverlay();
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DragMove throws unless the left button is held, hence the guard and the swallowed
        /// exception.
        /// </summary>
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
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closing first lifts the overlay, and the next dialog's OnLoaded shows it again.
            // DataContext is passed on as is.
            this.Close();
            var view = new BindingHalfwayView { DataContext = DataContext, Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            view.ShowDialog();
        }

    }
}
