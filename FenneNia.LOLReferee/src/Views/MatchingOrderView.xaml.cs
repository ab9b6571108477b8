/*
 * Order card awaiting takeover. It links itself to its MatchingOrderViewModel and opens a modal
 * team-details window built from that model's two side lists.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.ViewModels;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 待接管订单卡片
    /// </summary>
    public partial class MatchingOrderView : UserControl, IShowTeamDetail
    {
        public MatchingOrderView()
        {
            InitializeComponent();
            // Each time DataContext changes, a MatchingOrderViewModel gets this view as its View,
            // which gives the model a way to reach ShowTeamDetailView.
            DataContextChanged += (s, e) =>
            {
                var vm = DataContext as MatchingOrderViewModel;
                if (vm != null)
                {
                    vm.View = this;
                }
            };
        }

        /// <summary>
        /// 打开队伍详情（队伍1为蓝方，队伍2为红方）
        /// </summary>
        public void ShowTeamDetailView()
        {
            var vm = DataContext as MatchingOrderViewModel;
            if (vm == null)
            {
                return;
            }
            // The blue side goes first and the red side second into TeamDetailsViewModel; the
            // dialog is owned by the main window and centred on it.
            var view = new TeamDetailsView
            {
                DataContext = new TeamDetailsViewModel(vm.BlueSideUsers, vm.RedSideUsers),
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            view.ShowDialog();
        }
    }
}
