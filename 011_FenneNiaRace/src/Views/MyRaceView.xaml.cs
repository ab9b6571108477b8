/*
 * Code-behind that only loads the XAML layout and sets no data context itself.
 */
using System.Windows.Controls;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// MyRaceView.xaml 的交互逻辑
    /// </summary>
    public partial class MyRaceView : UserControl
    {
        public MyRaceView()
        {
            InitializeComponent();
        }
    }
}
