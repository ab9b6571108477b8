/*
 * 匹配处罚的等待窗口（模态）；倒计时结束、视图模型请求关闭时关闭。
 */
using System.Windows;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Hearthstone.Views
{
    public partial class PunishmentView : Window
    {
        public PunishmentView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ICloseable;
            if (vm != null)
            {
                // RequestClose closes the window, which ends ShowDialog and releases the blocked
                // Invoke in MatchFlowView.ShowPunishmentView.
                vm.RequestClose += (_, __) => Close();
            }
        }
    }
}
