/*
 * Code-behind for a user control with no behavior of its own; the constructor only loads the
 * XAML-defined content.
 */
using System.Windows.Controls;
using FenneNia.LOL.UserControls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     Interaction logic for NewMatchingView.xaml
    /// </summary>
    public partial class NewMatchingView : UserControl
    {
        #region Public Constructors

        public NewMatchingView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
