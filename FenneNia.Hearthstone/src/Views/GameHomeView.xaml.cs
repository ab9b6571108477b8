/*
 * 游戏主页：上方为战网账号绑定，下方显示当前子区域（游戏入口或匹配流程）。
 */
using System.Windows.Controls;

namespace FenneNia.Hearthstone.Views
{
    public partial class GameHomeView : UserControl
    {
        public GameHomeView()
        {
            // Only loads the XAML; there is no code-behind logic or view-model hookup.
            InitializeComponent();
        }
    }
}
