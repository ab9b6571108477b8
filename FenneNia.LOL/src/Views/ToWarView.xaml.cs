/*
 * Code-behind for the room view. Templated buttons copy their bound item's text to the clipboard,
 * and the header button toggles the referee area between hidden and visible, swapping its own
 * caption to match.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    public partial class ToWarView
    {
        #region Constructors

        public ToWarView()
        {
            InitializeComponent();
        }

        #endregion

        #region Containing Event Handlers

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                Clipboard.SetDataObject(btn.Tag.ToString());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The caption doubles as the toggle state: the initial caption hides the referee grid,
            // and any other caption shows it again.
            if (((Button)sender).Content.Equals("房间规则界面"))
            {
                Referee.Visibility = Visibility.Hidden;
                ((Button)sender).Content = "查看裁判界面";
            }
            else
            {
                Referee.Visibility = Visibility.Visible;
                ((Button)sender).Content = "房间规则界面";
            }
        }

        #endregion
    }
}
