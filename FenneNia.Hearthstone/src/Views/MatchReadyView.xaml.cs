/*
 * 匹配成功后的准备窗口；视图模型请求关闭（取消或超时）时关闭。
 */
using System.Windows;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Hearthstone.Views
{
    public partial class MatchReadyView : Window
    {
        public MatchReadyView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ICloseable;
            if (vm != null)
            {
                // Only a data context that implements ICloseable can close this window, by raising
                // RequestClose. The handler is added again each time Loaded fires.
                vm.RequestClose += (_, __) => Close();
            }
        }
    }
}
