/*
 * Code-behind of the history orders page: when the control is loaded and its DataContext is a
 * HistoryOrdersViewModel, it runs that model's command to fetch the orders list; with any other
 * DataContext, loading does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.TvGreetings.ViewModels;

namespace FenneNia.TvGreetings.Views
{
    /// <summary>
    /// 历史订单
    /// </summary>
    public partial class HistoryOrdersView : UserControl
    {
        public HistoryOrdersView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as HistoryOrdersViewModel;
            if (vm != null)
            {
                vm.GetRefereeOrdersListCmd.Execute(null);
            }
        }
    }
}
