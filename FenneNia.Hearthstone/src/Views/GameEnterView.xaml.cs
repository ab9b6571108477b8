/*
 * 游戏入口：场次列表与开始/约战按钮。加载时把自己交给 GameEnterViewModel 作为 View，
 * ShowEnterRoomView 在界面线程打开进入房间窗口。
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.ViewModels;

namespace FenneNia.Hearthstone.Views
{
    public partial class GameEnterView : UserControl, IGameEnterView
    {
        public GameEnterView()
        {
            InitializeComponent();

            // The view model receives this view only when Loaded fires, so ShowEnterRoomView
            // cannot be reached through it before then.
            Loaded += OnLoaded;
        }

        public void ShowEnterRoomView()
        {
            // ShowDialog runs inside Invoke, so the calling thread stays blocked until the
            // enter-room dialog closes.
            Dispatcher.Invoke(() =>
            {
                var view = new EnterRoomView
                {
                    DataContext = new EnterRoomViewModel(),
                    Owner = Application.Current.MainWindow
                };
                view.ShowDialog();
            });
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as GameEnterViewModel;
            if (vm != null)
            {
                // A DataContext that is not a GameEnterViewModel gets no view, and nothing is
                // reported.
                vm.View = this;
            }
        }
    }
}
