/*
 * Code-behind for a user control; the constructor only builds the layout declared in XAML.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     ReadyGoView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadyGoView : UserControl
    {
        #region Public Constructors

        public ReadyGoView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
