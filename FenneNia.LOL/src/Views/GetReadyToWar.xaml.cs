/*
 * Code-behind for the opponent-matching view. It only loads its XAML layout.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    /// 匹配对手界面
    /// </summary>
    public partial class GetReadyToWar : UserControl
    {
        public GetReadyToWar()
        {
            InitializeComponent();
        }
    }
}
