/*
 * Provides an add-friend dialog that is reused rather than recreated. Closing it only hides it, so
 * Launch can show the same instance again with an empty, focused name box. Pressing Enter in the
 * name box runs the view model's AddBuddyCmd, passing the window. Dispose is the only way to
 * really close it: it clears the hide flag first, so OnClosing lets the close go through.
 */
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using System;
using System.ComponentModel;
using FenneNia.Domain.Properties;
using FenneNia.Domain.ViewModels;
using FenneNia.IM.Interfaces;
using FenneNia.IM.ViewModels;
using FenneNia.UI.Controls;

namespace FenneNia.IM.Views
{
    /// <summary>
    /// AddBuddyView.xaml 的交互逻辑
    /// </summary>
    public partial class AddBuddyView : MetroWindow
    {
        #region Private Members

        #region IDisposable

        /// <summary>
        /// Set on the first Dispose, so later calls skip Close.
        /// </summary>
        private bool _disposed;

        #endregion

        /// <summary>
        /// While true, OnClosing cancels every close and hides the window instead. Only Dispose
        /// sets it to false.
        /// </summary>
        private bool _hideOnClose = true;

        #endregion

        #region Ctor
        public AddBuddyView()
        {
            InitializeComponent();
            Closing += OnClosing;
            TbName.KeyDown += TbNameOnKeyDown;
        }
        #endregion

        #region Public Methods
        public void Launch()
        {
            // A hidden window keeps its minimized state, so restore it before Show.
            if (WindowState == WindowState.Minimized)
                WindowState = WindowState.Normal;
            Show();
            // The instance is reused, so the name left from the last use is cleared here.
            TbName.Text = string.Empty;
            TbName.Focus();
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    // This must be cleared before Close, or OnClosing would cancel the close and
                    // only hide the window.
                    _hideOnClose = false;
                    Close();
                }
            }
        }

        #endregion

        #region Window Events

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (!_hideOnClose) return;

            Hide();
            // Cancelling keeps the window alive for the next Launch.
            e.Cancel = true;
        }

        private void TbNameOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;

            var viewModel = DataContext as AddBuddyViewModel;
            if (viewModel != null) viewModel.AddBuddyCmd.Execute(this);
            // Return is marked handled even when DataContext is not an AddBuddyViewModel.
            e.Handled = true;
        }
        #endregion

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnMin_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void GridTitle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the state is checked first.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            DragMove();
        }
    }
}
