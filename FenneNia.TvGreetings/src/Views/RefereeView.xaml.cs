/*
 * Code-behind that only loads the orders page's XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace FenneNia.TvGreetings.Views
{
    /// <summary>
    /// 接待订单页
    /// </summary>
    public partial class RefereeView : UserControl
    {
        public RefereeView()
        {
            InitializeComponent();
        }
    }
}
