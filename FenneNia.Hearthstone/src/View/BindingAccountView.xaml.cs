/*
 * Hosts the account-binding dialog as a MahApps Metro window. On load it shows the shared overlay,
 * links the data context's close request to Close, and caches the view model. On closing it hides
 * the overlay again. Dragging the title grid moves the window, and SetDialogResult lets a caller
 * on another thread end the dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using MahApps.Metro.Controls;
using FenneNia.Hearthstone.Common;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Hearthstone.View
{
    /// <summary>
    /// BindingAccountView.xaml 的交互逻辑
    /// </summary>
    public partial class BindingAccountView : MetroWindow, IBindingAccountView
    {
        private BindingAccountViewModel _vm;
      

        public BindingAccountView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        public void SetDialogResult(bool isOK)
        {
            // Dispatcher.Invoke lets a network callback thread set DialogResult, and setting it
            // closes a window shown as a dialog.
            Dispatcher.Invoke(new Action(()=> { DialogResult = isOK; }));
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            OverlayHepler.ShowOverlay(this);

            var cl = DataContext as ICloseable;
            if (cl != null)
            {
                cl.RequestClose += (_, __) => Close();
            }

            if (_vm == null)
            {
                _vm = DataContext as BindingAccountViewModel;
            }
        }

        private void OnClosing(object sender, CancelEventArgs eventArgs)
        {
            OverlayHepler.HideOverlay();
        }

        private void GridTitle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.LeftButton != MouseButtonState.Pressed) return;
            DragMove();
        }

   }
}
