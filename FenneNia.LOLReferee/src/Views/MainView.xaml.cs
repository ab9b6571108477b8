/*
 * User control code-behind that only loads its XAML and adds no logic of its own.
 */
using System.Windows.Controls;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 裁判模块主页面：显示当前工作区
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
