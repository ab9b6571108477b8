/*
 * Code-behind for the in-match view. Clicking the image opens a modal VoteView centred on the main
 * window. Pressing Return while the text box holds exactly "wca" opens a modal
 * InternalTestingView.
 */
using System.Windows;
using System.Windows.Input;

using FenneNia.LOL.Views.MessagesView;

namespace FenneNia.LOL.Views
{
    public partial class VoteEscView
    {
        #region Constructors

        public VoteEscView()
        {
            InitializeComponent();
        }

        #endregion

        #region Containing Event Handlers

        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var obj = new VoteView
                          {
                              Owner = Application.Current.MainWindow,
                              WindowStartupLocation = WindowStartupLocation.CenterOwner
                          };
            obj.ShowDialog();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The comparison is exact and case-sensitive, and every key other than Return is
            // ignored even when the text matches.
            if (!this.txtbox.Text.Equals("wca"))
            {
                return;
            }

            if (Key.Return == e.Key)
            {
                new InternalTestingView().ShowDialog();
            }
        }

        #endregion
    }
}
