/*
 * Modal notice that the player's account is already linked. It stays above other windows and dims
 * the main window while open, and its button or the cross only close it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// BingdingFailView.xaml 的交互逻辑
    /// </summary>
    public partial class BingdingFailView
    {
        public BingdingFailView()
        {
            InitializeComponent();
            // Keeps the notice above other windows for as long as it is open.
            this.Topmost = true;

        }

        /// <summary>
        /// Lifts the overlay shown in OnLoaded, whichever way the dialog closes.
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
        /// DragMove throws unless the left button is held, so it is guarded and its exception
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


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
