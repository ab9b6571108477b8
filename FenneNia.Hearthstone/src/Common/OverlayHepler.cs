/*
 * Shows or hides the main window's dimming overlay around a dialog window, centring the dialog
 * over the main window first. Both methods act only when the application's main window is a
 * MetroWindow, and each checks the overlay's current visibility, so repeated calls do nothing.
 */
using MahApps.Metro.Controls;
using System.Windows;

namespace FenneNia.Hearthstone.Common
{
    public static class OverlayHepler{
        public static void ShowOverlay(Window thisWin){
            if ((Application.Current.MainWindow is MetroWindow) && !(Application.Current.MainWindow as MetroWindow).IsOverlayVisible()){
                var win = Application.Current.MainWindow as MetroWindow;
                double x = win.Left;
                double y = win.Top;
                // When the main window is maximized, its Left and Top are not used and the dialog
                // is centred from the screen origin.
                if (win.WindowState == WindowState.Maximized)
                {
                    x = 0;
                    y = 0;
                }

                // Example: main window Left 100, ActualWidth 1000 and dialog ActualWidth 400 give a
                // dialog Left of 100 + 300 = 400.
                thisWin.Left = x + (win.ActualWidth - thisWin.ActualWidth) / 2;
                thisWin.Top = y + (win.ActualHeight - thisWin.ActualHeight) / 2;

                (Application.Current.MainWindow as MetroWindow).ShowOverlayAsync();
            }
        }

        public static void HideOverlay(){
            if ((Application.Current.MainWindow is MetroWindow) && (Application.Current.MainWindow as MetroWindow).IsOverlayVisible()){
                (Application.Current.MainWindow as MetroWindow).HideOverlayAsync();
            }
        }
    }
}
