/*
 * Code-behind for a user control whose markup is a single named ListView.
 */
namespace FenneNia.LOL.UserControls
{
    public partial class ExpanderItem : System.Windows.Controls.UserControl
    {
        #region Default Methods

        public ExpanderItem()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
