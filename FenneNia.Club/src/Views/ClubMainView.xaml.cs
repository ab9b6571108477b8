/*
 * Root view of the club module, bound to ControlContentViewModel. It shows the view model's
 * ContentView through the DataTemplates of its markup: the join page or the club page.
 */
using System.Windows.Controls;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// ClubMainView.xaml 的交互逻辑
    /// </summary>
    public partial class ClubMainView : UserControl
    {
        public ClubMainView()
        {
            InitializeComponent();
        }
    }
}
