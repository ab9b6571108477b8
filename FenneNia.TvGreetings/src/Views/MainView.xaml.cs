/*
 * Code-behind that only loads the main page's XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace FenneNia.TvGreetings.Views
{
    /// <summary>
    /// 主播接待主页面：显示当前工作区
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
