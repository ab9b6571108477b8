/*
 * A chat window that is reused rather than recreated. Closing it only hides it and cancels the
 * close, until Dispose switches that off and closes it for real. Launch restores and shows it, and
 * positions it near the main window's top-right corner only while it has never been closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// IMWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IMWindow : IDisposable
    {
        private bool _disposed;

        private bool _hideOnClose = true;

        /// <summary>
        /// Cleared on the first close. After that, Launch keeps wherever the window was last
        /// placed.
        /// </summary>
        private bool _isFirst = true;
        public IMWindow()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Closing += OnClosing;
        }
        public void Launch()
        {
            
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            if (_isFirst)
            {
                SetPosition();
            }
            Show();
            Activate();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // Repeated calls do nothing, and calls with disposing false do nothing either.
            // _hideOnClose must be cleared before Close, or OnClosing would cancel the close.
            if (_disposed) return;
            if (!disposing) return;
            _disposed = true;
            _hideOnClose = false;
            Close();
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Top = -10;
            Left = -10;
        }

        private void SetPosition()
        {
            double parentWidth = Application.Current.MainWindow.Width;
            double parentLeft = Application.Current.MainWindow.Left;
            double parentTop = Application.Current.MainWindow.Top;

            Top = parentTop + 80;
            // Places the window 80 below the main window's top, with its right edge 10 inside the
            // main window's right edge. For example, Left 100, Width 1000 and a window Width of
            // 300 give Left = 100 + 690 = 790.
            Left = parentLeft + (parentWidth - Width - 10);
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            _isFirst = false;
            if (!_hideOnClose)
            {
                return;
            }
            Hide();
            // Cancelling keeps the window object alive so it can be shown again.
            e.Cancel = true;
        }
    }
}
