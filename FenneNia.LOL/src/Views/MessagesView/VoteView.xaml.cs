/*
 * A modal dialog that shows an overlay on the main MetroWindow when loaded and hides it when
 * closing. This pairing leaves the main window undimmed once the dialog is gone. Clicking the
 * close grid or the button closes it, and moving the mouse with the left button held drags the
 * window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    ///     VoteView.xaml 的交互逻辑
    /// </summary>
    public partial class VoteView
    {
        #region Public Constructors

        public VoteView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null) mainWindow.HideOverlay();
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            // Because the catch is empty, an InvalidOperationException from DragMove, raised when
            // the button is already up, is ignored.
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // A main window that is not a MetroWindow, or is null, skips the overlay silently.
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null) mainWindow.ShowOverlay();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Private Methods
    }
}
