/*
 * Turns a click on a club-grid column header into a server sort string and reruns the view model's
 * search. Only the member-count, points and level columns produce a sort.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using FenneNia.Club.ViewModels;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// ApplyClubView.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyClubView : UserControl
    {
        public ApplyClubView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表格排序事件
        /// 排序规则： 等级   积分    人数
        /// sort=level,integral,countClub                                           
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataSearchClub_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            var viewModel = this.DataContext as JoinClubViewModel;
            if (viewModel != null)
            {
                string sortString = "";
                if (e.Column.Header.ToString() == "人数")
                {
                    sortString += " countClubMembers";
                }
                else if (e.Column.Header.ToString() == "积分")
                {
                    sortString += " integral";
                }
                else if (e.Column.Header.ToString() == "等级")
                {
                    sortString += " level";
                }

                // A leading space is kept, e.g. the points column ascending gives " integral asc".
                if (!String.IsNullOrEmpty(sortString))
                {
                    // The grid has not changed the direction yet: only Ascending yields desc; any
                    // other value, including an unsorted column's null, yields asc.
                    if (e.Column.SortDirection != ListSortDirection.Ascending)
                    {
                        sortString += " asc";
                    }
                    else
                    {
                        sortString += " desc";
                    }

                    viewModel.SortString = sortString;
                    viewModel.SearchCmd.Execute(null);
                }

            }
        }
    }
}
