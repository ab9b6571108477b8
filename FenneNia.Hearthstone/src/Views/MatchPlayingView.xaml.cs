/*
 * 匹配游戏界面。加载时把自己交给 MatchPlayingViewModel 作为 View；每条消息变成一个段落加到 FlowDoc，
 * 并滚动到末尾（同 DirectPlayingView）。
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Infrastructure;

namespace FenneNia.Hearthstone.Views
{
    public partial class MatchPlayingView : UserControl, IShowMessageView
    {
        public MatchPlayingView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        public void ShowMessage(MessageModel model)
        {
            // A null message is dropped before anything is dispatched.
            if (model == null)
            {
                return;
            }
            // Invoke blocks the caller until the paragraph is added, so messages from one thread
            // appear in the order they were sent.
            Dispatcher.Invoke(() =>
            {
                var paragraph = ParagraphHelper.CreateGameMsgParagraph(model.RoleName, model.From, model.Content, model.TextColor);
                FlowDoc.Blocks.Add(paragraph);
                // Scrolling after each add keeps the newest message in view.
                TbRecord.ScrollToEnd();
            });
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MatchPlayingViewModel;
            if (vm != null)
            {
                vm.View = this;
            }
        }
    }
}
