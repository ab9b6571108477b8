/*
 * Code-behind for the in-room chat panel. On first load it registers itself as the View of its
 * DirectPlayingViewModel, which then pushes each MessageModel through ShowMessage. Each message
 * becomes a paragraph appended to FlowDoc, and the record box scrolls to the end.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Infrastructure;

namespace FenneNia.Hearthstone.Views
{
    public partial class DirectPlayingView : UserControl , IShowMessageView
    {
        private DirectPlayingViewModel _vm;
        public DirectPlayingView()
        {
            this.InitializeComponent();

            this.Loaded += OnLoaded;
        }

        #region Method implement from IView

        public void ShowMessage(MessageModel model)
        {
            AddMsgToViewAction(model);
        }

        #endregion

        #region 

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can repeat, so only the first successful link is kept.
            if (_vm != null)
            {
                return;
            }
            _vm = this.DataContext as DirectPlayingViewModel;
            if (_vm==null)
            {
                return;
            }

            _vm.View = this;
        }

        private void AddMsgToViewAction(MessageModel msg)
        {
            // Null messages are dropped silently.
            if (msg == null)
            {
                return;
            }
            // Invoke moves the work onto the UI thread, so callers on other threads can post
            // messages; it blocks until the paragraph is added.
            this.Dispatcher.Invoke(() =>
            {
                var paragraph = ParagraphHelper.CreateGameMsgParagraph(msg.RoleName, msg.From, msg.Content, msg.TextColor);
                FlowDoc.Blocks.Add(paragraph);
                // Scrolling after each append keeps the newest message in view.
                TbRecord.ScrollToEnd();
            });
        }

        #endregion
    }
}
