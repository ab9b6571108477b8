/*
 * Takeover page that passes AddMsgToView to MessageManager under the "AddMsgToView" key, collects
 * the MessageModel items it receives and keeps the list scrolled to the newest.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using FenneNia.Infrastructure;
using FenneNia.LOLReferee.Models;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 接管页：显示比赛聊天、打赏通知和裁判发出的消息
    /// </summary>
    public partial class TakeoverView : UserControl
    {
        private readonly ObservableCollection<MessageModel> _messages = new ObservableCollection<MessageModel>();

        public TakeoverView()
        {
            InitializeComponent();
            MsgList.ItemsSource = _messages;
            MessageManager.HandleMessage<MessageModel>("AddMsgToView", AddMsgToView);
        }

        private void AddMsgToView(MessageModel msg)
        {
            // Adding to the bound collection and scrolling are posted to the dispatcher, so the
            // handler can be called from any thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _messages.Add(msg);
                MsgScroll.ScrollToEnd();
            }));
        }
    }
}
