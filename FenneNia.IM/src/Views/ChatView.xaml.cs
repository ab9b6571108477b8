/*
 * Shows one chat tab. Incoming messages are queued onto the record box's dispatcher and appended
 * to the flow document as sections. The close button and Release take the same path. The view must
 * sit in a CloseEnabledTabItem inside a TabControl. Closing marks the view model as not shown,
 * asks to quit the channel for BuddyMode 3, and removes the tab. Dragging the grid moves the
 * window only when that TabControl's parent is a Window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using FenneNia.Domain.ViewModels;
using FenneNia.Domain.ViewModels.Base;
using FenneNia.Infrastructure;
using FenneNia.IM.Controls;
using FenneNia.IM.Interfaces;
using FenneNia.IM.Models;
using FenneNia.IM.ViewModels;
using FenneNia.IM.ViewModels.Buddy;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.IM.Views
{
    /// <summary>
    /// ChatView.xaml 的交互逻辑
    /// </summary>
    public partial class ChatView : UserControl, IChatView
    {
        public ChatView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        //接收聊天信息
        public void AddMsgToView(MessageModel msg)
        {
            // BeginInvoke queues the append on the thread that owns the record box. Callers on any
            // thread return at once and never touch FlowDoc themselves.
            TbRecord.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A null or empty MsgTime selects the overload without a time, so no timestamp is
                // shown.
                Section section = string.IsNullOrEmpty(msg.MsgTime)
                    ? ParagraphHelper.CreateChatMsgSection(msg.Name, msg.Content)
                    : ParagraphHelper.CreateChatMsgSection(msg.Name, msg.MsgTime, msg.Content);
                FlowDoc.Blocks.Add(section);
                // Scrolls after every append so the newest message stays in view.
                TbRecord.ScrollToEnd();
            }));
        }

        public void Release()
        {
            CloseChatView();
        }

        //刷新群成员列表
        public void RefreshMemberList()
        {
            // Does nothing unless DataContext is a ChatViewModel.
            if (DataContext!=null&&DataContext is ChatViewModel)
            {
                ChatViewModel viewModel = DataContext as ChatViewModel;
                viewModel.RefreshMemerberList();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            TbSend.ScrollToEnd();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            CloseChatView();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // Walks up from tab item to TabControl to Window. If any link is missing, no drag
            // happens.
            CloseEnabledTabItem tableItem = Parent as CloseEnabledTabItem;
            if (tableItem != null)
            {
                TabControl tabCtrl = tableItem.Parent as TabControl;
                if (tabCtrl != null)
                {
                    Window win = tabCtrl.Parent as Window;
                    if (win != null)
                        try
                        {
                            // DragMove throws if the button is not pressed. Any exception is
                            // logged and not rethrown.
                            if (e.LeftButton == MouseButtonState.Pressed)
                                win.DragMove();
                        }
                        catch (Exception ex)
                        {
                            LogerHepler.Loger.ErrorFormat("(IM)Grid MouseMove Exception. {0}", ex.StackTrace);
                        }
                }
            }
        }


        void CloseChatView()
        {
            // A view that is not hosted in a CloseEnabledTabItem inside a TabControl is not closed
            // at all.
            CloseEnabledTabItem tableItem = Parent as CloseEnabledTabItem;
            if (tableItem != null)
            {
                TabControl tabCtrl = tableItem.Parent as TabControl;
                if (tabCtrl != null)
                    Application.Current.Dispatcher.BeginInvoke(
                        (Action) (() =>
                        {
                            var viewModel = this.DataContext as ChatViewModel;
                            if (viewModel != null)
                            {
                                viewModel.IsShowed = false;
                                // Only BuddyMode 3 sends QuitChannelReq. Other modes just close
                                // the tab.
                                if (viewModel.Buddy.BuddyMode == 3)
                                {
                                    viewModel.QuitChannelReq();
                                }
                            }

                            // The tab is removed even when DataContext is not a ChatViewModel.
                            tabCtrl.Items.Remove(tableItem);
                        }));
            }
        }
    }
}
