/*
 * Room-entry dialog window that shows the shared overlay while open. It closes from its close
 * grid, from a button, or when its view model asks. If the DataContext implements ICloseable, its
 * RequestClose event closes the window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Hearthstone.Common;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Hearthstone.Views
{
    public partial class EnterRoomView : Window
    {
        public EnterRoomView()
        {
            this.InitializeComponent();

            this.Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            OverlayHepler.ShowOverlay(this);
            // The subscription happens in Loaded, so the DataContext must be set before the window
            // loads.
            var vm = this.DataContext as ICloseable;
            if (vm != null)
            {
                // Each Loaded adds another handler; Close is simply called again if several of
                // them fire.
                vm.RequestClose += (_, __) => Close();

            }
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // RequestClose and both click handlers all go through Close, so this one handler
            // always hides the overlay.
            OverlayHepler.HideOverlay();
        }
        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
