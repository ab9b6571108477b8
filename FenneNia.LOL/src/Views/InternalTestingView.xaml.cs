/*
 * Window code-behind for the internal testing view. It only loads its XAML.
 */
using System.Windows;

namespace FenneNia.LOL.Views
{
    /// <summary>
    /// 内服测试界面
    /// </summary>
    public partial class InternalTestingView : Window
    {
        public InternalTestingView()
        {
            InitializeComponent();
        }
    }
}
