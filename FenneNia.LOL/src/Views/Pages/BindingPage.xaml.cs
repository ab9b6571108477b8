/*
 * A navigation page whose constructor only loads its XAML; any binding behavior lives in the
 * markup or its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.LOL.Common;
using FenneNia.LOL.Service;

namespace FenneNia.LOL.Views.Pages
{
    /// <summary>
    ///     BindingPage.xaml 的交互逻辑
    /// </summary>
    public partial class BindingPage : Page
    {
        #region Public Constructors

        public BindingPage()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
