using System.Windows;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 队伍详情
    /// </summary>
    public partial class TeamDetailsView : Window
    {
        public TeamDetailsView()
        {
            InitializeComponent();
        }
    }
}
