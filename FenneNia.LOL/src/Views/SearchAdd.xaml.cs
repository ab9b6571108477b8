/*
 * A draggable modal window that dims the main MetroWindow when it loads and undims it when
 * closing. Clicking the close grid closes it. Holding the left button while moving the mouse drags
 * the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     SearchAdd.xaml 的交互逻辑
    /// </summary>
    public partial class SearchAdd
    {
        #region Public Constructors

        public SearchAdd()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // If the main window is not a MetroWindow, the overlay is skipped rather than failing.
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null) mainWindow.ShowOverlay();
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null) mainWindow.HideOverlay();
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // The button check is inside the try, and the empty catch ignores any DragMove
            // failure, such as the button being released mid-move.
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }
            }
            catch (Exception)
            {
            }
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        #endregion Private Methods
    }
}
