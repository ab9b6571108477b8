/*
 * Code-behind for a user control holding one button, whose Click event is handled here.
 */
using System;

namespace FenneNia.LOL.UserControls
{
    public partial class QueueItem : System.Windows.Controls.UserControl
    {
        #region Default Methods
        public QueueItem()
        {
            // Loads the XAML, which also attaches Button_Click to the button's Click event.
            this.InitializeComponent();
        }
        #endregion

        #region Binding Control Action
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        #endregion
    }
}
