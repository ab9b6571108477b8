/*
 * Borderless dialog that shows the text passed to its constructor. It closes from either the close
 * glyph or the confirm button, and dragging the top row with the left button held moves the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenneNia.LOL.Views
{
    public partial class UIMessageBox
    {
        #region Constructors

        public UIMessageBox(string text)
        {
            InitializeComponent();
            // Set after InitializeComponent, because the named TextBlock exists only once that
            // call has run.
            this.TextBlock.Text = text;
        }

        #endregion

        #region Containing Event Handlers

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
            catch (Exception)
            {
                //ignored
            }
        }

        #endregion
    }
}
