/*
 * Room-creation dialog holding the TbRoom text box. It dims the main window while open, and the
 * cross or ButtonBase_OnClick only close it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// CreateToWarView.xaml 的交互逻辑
    /// </summary>
    public partial class CreateToWarView
    {
        public CreateToWarView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lifts the overlay shown in OnLoaded, whichever way the dialog closes.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            (Application.Current.MainWindow as MetroWindow)?.HideOverlay();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            (Application.Current.MainWindow as MetroWindow)?.ShowOverlay();
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
