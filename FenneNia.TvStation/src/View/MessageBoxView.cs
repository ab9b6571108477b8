/*
 * Modal confirm dialog that is sized and placed exactly over its parent window and shows the given
 * text. The OK button sets DialogResult to true, and both Cancel and the close glyph set it to
 * false. Setting DialogResult closes the window, but WPF only allows it when the window was opened
 * with ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenneNia.TvStation.View
{
    /// <summary>
    ///     MessageBoxView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxView : Window
    {
        /// <summary>
        /// Copying the parent's size and position makes the translucent outer grid act as a dimming
        /// overlay over the parent, with the fixed 360x200 box centered on it.
        /// </summary>
        public MessageBoxView(string text, Window parent)
        {
            InitializeComponent();
            Width = parent.Width;
            Height = parent.Height;
            Top = parent.Top;
            Left = parent.Left;
            TextBlock.Text = text;
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // DragMove throws if the left button is not actually down, so the empty catch
                    // keeps a stray move event from reaching the caller.
                    DragMove();
                }
            }
            catch (Exception)
            {
            }
        }

        private void BtnSurue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnCancle_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
