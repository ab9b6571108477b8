/*
 * Shows a fixed-size notice dialog whose view model is built from the two constructor numbers, and
 * dims the main window for as long as the dialog is open. OnLoaded puts the overlay on the main
 * window and OnClosing removes it, so every way of closing (close icon, button, or the view
 * model's CloseWin) clears the dimming.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using FenneNia.LOL.ViewModels;

namespace FenneNia.LOL.Views.MessagesView
{
    /// <summary>
    /// Interaction logic for FrozenView.xaml
    /// </summary>
    public partial class FrozenView : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrozenView(int giveUp, int remainingSecond)
        {
            InitializeComponent();

            // CloseWin gives the view model a way to close this window without holding a reference
            // to it.
            var vm = new FrozenViewModel(giveUp, remainingSecond) {CloseWin = () => Close()};
            DataContext = vm;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="cancelEventArgs"></param>
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // The cast yields null when the main window is not a MetroWindow, and the
            // null-conditional call then skips removing the overlay.
            var win = Application.Current.MainWindow as MetroWindow;
            win?.HideOverlay();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 鼠标按下拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 载入；设置主界面蒙版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="routedEventArgs"></param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // This overlay stays until OnClosing hides it.
            MetroWindow win = Application.Current.MainWindow as MetroWindow;
            win?.ShowOverlay();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
