/*
 * Shows a delete-friend confirmation window whose buttons bind to view-model commands. The code
 * here only lets the user drag it.
 */
using System;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace FenneNia.IM.Views
{
    /// <summary>
    /// DeleteBuddyView.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteBuddyView : MetroWindow
    {
        public DeleteBuddyView()
        {
            InitializeComponent();
        }

        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left button is down. The check and the empty catch keep a
            // drag from crashing the window.
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                    DragMove();
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
