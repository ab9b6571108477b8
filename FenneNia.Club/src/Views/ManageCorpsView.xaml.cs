/*
 * The team management tab of the club page, bound to ManageCorpsViewModel: the managed teams of a
 * game with captain, member limit, members and dissolve, and the create-team panel.
 */
using System.Windows.Controls;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// ManageCorpsView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageCorpsView : UserControl
    {
        public ManageCorpsView()
        {
            InitializeComponent();
        }
    }
}
