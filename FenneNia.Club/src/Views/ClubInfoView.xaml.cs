/*
 * The club page, bound to ClubViewModel: club info with notice and perks, members, teams and team
 * management as four tabs whose index is the view model's SelectModule.
 */
using System.Windows.Controls;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// ClubInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class ClubInfoView : UserControl
    {
        public ClubInfoView()
        {
            InitializeComponent();
        }
    }
}
