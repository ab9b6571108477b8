/*
 * The module's own message box (Views/UIMessageBox) over the main window. Callers include network
 * threads, so the dialog is queued onto the UI dispatcher.
 */
using System;
using System.Windows;
using FenneNia.LOL.Views;

namespace FenneNia.LOL.Common
{
    public static class iMessageBox
    {
        public static void Show(string text)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                new UIMessageBox(text) { Owner = Application.Current.MainWindow }.ShowDialog();
            }));
        }
    }
}
