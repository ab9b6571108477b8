/*
 * Match record detail window that shows the main MetroWindow's overlay while open, can be dragged
 * by its grid, and closes when its close grid is clicked.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    /// 查询战绩详细信息界面
    /// </summary>
    public partial class DetailedView : Window
    {
        public DetailedView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // If the main window is not a MetroWindow, the cast gives null and no overlay is shown
            // or hidden.
            var window = Application.Current.MainWindow as MetroWindow;
            if (window != null) window.ShowOverlay();
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var window = Application.Current.MainWindow as MetroWindow;
            if (window != null) window.HideOverlay();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // Only moves with the left button held start a drag. Any exception DragMove throws is
            // caught and dropped.
            if (e.LeftButton != MouseButtonState.Pressed) return;

            try
            {
                DragMove();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
