/*
 * Plain modal notice used during linking. It dims the main window while open and closes on its
 * button or the corner cross.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// BingdingHelpView.xaml 的交互逻辑
    /// </summary>
    public partial class BingdingHelpView
    {
        public BingdingHelpView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lifts the overlay shown in OnLoaded on every close path.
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
        /// DragMove throws unless the left button is held, so the call is guarded and its exception
        /// swallowed.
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


        /// <summary>
        /// Only closes the dialog; OnClosing then removes the overlay.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
