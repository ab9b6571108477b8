/*
 * A modal dialog that dims the main window while it is open and removes the dim when it closes.
 * Both the close grid and the button simply close the window, and dragging with the left button
 * held moves it. OnLoaded and OnClosing are paired, so each dialog adds one ShowOverlay and one
 * HideOverlay on the main MetroWindow.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    ///     SignOutView.xaml 的交互逻辑
    /// </summary>
    public partial class SignOutView
    {
        #region Public Constructors

        public SignOutView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // If the main window is null or is not a MetroWindow, the cast yields null and no
            // overlay change is made.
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
            // DragMove throws if the left button is released before it runs, so the empty catch
            // keeps a missed drag from ending the dialog.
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
