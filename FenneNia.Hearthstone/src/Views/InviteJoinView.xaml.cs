/*
 * Borderless invite dialog window. It shows the shared overlay when loaded and hides it when
 * closing. It can be dragged with the left mouse button and closes from its close grid.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Hearthstone.Common;

namespace FenneNia.Hearthstone.Views
{
    public partial class InviteJoinView : Window
    {
        public InviteJoinView()
        {
            this.InitializeComponent();

            this.Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            OverlayHepler.ShowOverlay(this);
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // Every close path passes through Closing, so the overlay is hidden however the window
            // goes away.
            OverlayHepler.HideOverlay();
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // DragMove throws unless the left button is down, so the check and the empty catch
                // keep a mouse move from raising out of the handler.
                if (e.LeftButton == MouseButtonState.Pressed)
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
