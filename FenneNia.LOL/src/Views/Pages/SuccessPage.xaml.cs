/*
 * A page that shows caller-supplied text in labText, set after InitializeComponent has created
 * that label.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views.Pages
{
    /// <summary>
    ///     SuccessPage.xaml 的交互逻辑
    /// </summary>
    public partial class SuccessPage : Page
    {
        #region Public Constructors

        public SuccessPage(string text)
        {
            InitializeComponent();
            labText.Content = text;
        }

        #endregion Public Constructors
    }
}
