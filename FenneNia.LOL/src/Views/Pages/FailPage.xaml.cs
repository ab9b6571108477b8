/*
 * A page with no code-behind logic; its constructor only creates the controls declared in XAML.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views.Pages
{
    /// <summary>
    ///     FailPage.xaml 的交互逻辑
    /// </summary>
    public partial class FailPage : Page
    {
        #region Public Constructors

        public FailPage()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
