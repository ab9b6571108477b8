/*
 * A user control whose code-behind only initializes its XAML layout, so everything it shows or
 * does is declared in markup.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.LOL.Models;
using FenneNia.LOL.Service;
using FenneNia.LOL.Views.Pages;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     NewResultView.xaml 的交互逻辑
    /// </summary>
    public partial class NewResultView : UserControl
    {
        #region Public Constructors

        public NewResultView()
        {
            InitializeComponent();
        }
        #endregion Public Constructors
    }
}
