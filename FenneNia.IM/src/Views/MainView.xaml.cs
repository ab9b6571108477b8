/*
 * 好友面板（IMWindow 的内容）：好友树、群组树，以及它打开的聊天窗口（每个会话一个页签）、
 * 添加/删除好友窗口和好友请求气泡。MainViewModel 通过 IMainView 调用这里。
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.IM.Controls;
using FenneNia.IM.Interfaces;
using FenneNia.IM.Models;
using FenneNia.IM.ViewModels;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Tray;

namespace FenneNia.IM.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl, IMainView
    {
        /// <summary>
        /// Set whenever DataContext becomes a MainViewModel and null otherwise; the IMainView
        /// members use it as the source of the player, buddy list and selection.
        /// </summary>
        private MainViewModel _vm;
        /// <summary>
        /// The single chat window, created on first use by EnsureChatWindow; its tab control holds
        /// one CloseEnabledTabItem per open conversation.
        /// </summary>
        private Window _chatWindow;
        private TabControl _chatTabs;
        private AddBuddyView _addBuddyView;
        private DeleteBuddyView _deleteBuddyView;
        /// <summary>
        /// Set by Dispose so the Closing handlers stop cancelling and the hidden windows really
        /// close.
        /// </summary>
        private bool _disposed;

        public MainView()
        {
            InitializeComponent();
            // Handing the view to the view model is how MainViewModel reaches the IMainView
            // methods below.
            DataContextChanged += (s, e) =>
            {
                _vm = DataContext as MainViewModel;
                if (_vm != null) _vm.View = this;
            };
            // The registration stays active until UnregisterMessage removes every registration of
            // this view.
            Messenger.Default.Register<string>(this, "ReloadMemberListMsg", ReloadMemberListAction);
        }

        public void UnregisterMessage()
        {
            Messenger.Default.Unregister(this);
        }

        public void Dispose()
        {
            // This must come before the Close calls, or the Closing handlers would cancel them and
            // only hide the windows.
            _disposed = true;
            _addBuddyView?.Dispose();
            _deleteBuddyView?.Close();
            _chatWindow?.Close();
        }

        #region IMainView

        public void DeleteBuddyConfirm()
        {
            if (_deleteBuddyView == null)
            {
                _deleteBuddyView = new DeleteBuddyView { DataContext = _vm };
                // Closing is turned into Hide so the same window and its bindings are reused on
                // the next confirm.
                _deleteBuddyView.Closing += (s, e) => { if (_disposed) return; e.Cancel = true; _deleteBuddyView.Hide(); };
            }
            _deleteBuddyView.Show();
        }

        public void DeleteBuddyHide()
        {
            // Marshalled to the UI thread because this may be called from a non-UI thread.
            Dispatcher.Invoke(() => _deleteBuddyView?.Hide());
        }

        public void ShowChatView()
        {
            OpenChat(_vm.SelectedBuddy, true);
        }

        public void RecvChatMessage(MessageModel model)
        {
            // The conversation is chosen by the currently selected buddy, read before switching to
            // the UI thread.
            var buddy = _vm.SelectedBuddy;
            Dispatcher.Invoke(() =>
            {
                // A missing tab is opened without activating it; OpenChat returns null for private
                // groups, so the message is then not shown.
                var view = FindChatView(buddy.BuddyMode, buddy.Uid) ?? OpenChat(buddy, false);
                view?.AddMsgToView(model);
            });
        }

        public void DeleteChatView(int chatMode, long uid)
        {
            Dispatcher.Invoke(() =>
            {
                // Only tabs held in a CloseEnabledTabItem are removed; an unknown mode and uid
                // pair does nothing.
                var view = FindChatView(chatMode, uid);
                // 频道的页签由 ChatView 关闭时自己移除并退出频道
                if (view != null && view.Parent is CloseEnabledTabItem item)
                    _chatTabs.Items.Remove(item);
            });
        }

        public void ShowAddBuddyView()
        {
            if (_addBuddyView == null)
                _addBuddyView = new AddBuddyView();
            // A fresh view model on each call gives the reused window current data from the player
            // and buddy list.
            _addBuddyView.DataContext = new AddBuddyViewModel(_vm.Player, _vm.BuddiesList);
            _addBuddyView.Launch();
        }

        public void ShowAddBuddyBalloon(NotifyHandleBuddyResp body)
        {
            Dispatcher.Invoke(() =>
            {
                // The balloon needs the tray icon named "Tray" on the main window; without it
                // nothing is shown.
                var tray = Application.Current.MainWindow?.FindName("Tray") as TaskbarIcon;
                if (tray == null) return;
                var balloon = new AddBuddyBalloonView
                {
                    BalloonTitle = $"{body.UserName} 请求添加您为好友",
                    DataContext = new AddBuddyBallonViewModel(body)
                };
                // The balloon slides in and closes after 10000 ms.
                tray.ShowCustomBalloon(balloon, PopupAnimation.Slide, 10000);
            });
        }

        #endregion

        #region Chat window

        /// <summary>
        /// 打开（或切到）与该节点的会话页签。频道（模式 3）先加入频道，成功后才建页签。
        /// </summary>
        private ChatView OpenChat(BuddyNodeModel buddy, bool activate)
        {
            // Mode 0 with uid 0 counts as no selection, as does null; no window is created then.
            if (buddy == null || (buddy.BuddyMode == 0 && buddy.Uid == 0)) return null;
            EnsureChatWindow();
            var view = FindChatView(buddy.BuddyMode, buddy.Uid);
            if (view == null)
            {
                var chatVm = new ChatViewModel(_vm.Player, buddy);
                // For private groups no tab is made here: the tab appears only when the chat view
                // model calls OnCreateGroupView, and its close callback removes the tab through
                // DeleteChatView.
                if (buddy.BuddyMode == (int)BuddyType.GroupPrivate)
                {
                    chatVm.OnCreateGroupView = vm => AddChatTab(vm, true);
                    chatVm.OnCloseChannelView = DeleteChatView;
                    return null;
                }
                view = AddChatTab(chatVm, activate);
            }
            else if (activate)
            {
                // An existing tab is just selected; a new one is not created twice for the same
                // mode and uid.
                _chatTabs.SelectedItem = view.Parent;
            }
            // The window is shown when activating, or when it is hidden, so a conversation opened
            // by an incoming message becomes visible.
            if (activate || !_chatWindow.IsVisible)
                _chatWindow.Show();
            return view;
        }

        private ChatView AddChatTab(ChatViewModel chatVm, bool activate)
        {
            var view = new ChatView { DataContext = chatVm };
            chatVm.View = view;
            chatVm.IsShowed = true;
            var item = new CloseEnabledTabItem { Header = chatVm.Buddy.Name, Content = view };
            _chatTabs.Items.Add(item);
            if (activate) _chatTabs.SelectedItem = item;
            _chatWindow.Show();
            return view;
        }

        /// <summary>
        /// Linear search over the tabs by mode and uid; this returns null before the chat window
        /// exists.
        /// </summary>
        private ChatView FindChatView(int chatMode, long uid)
        {
            if (_chatTabs == null) return null;
            return _chatTabs.Items.OfType<CloseEnabledTabItem>().Select(i => i.Content as ChatView)
                .FirstOrDefault(v => v?.DataContext is ChatViewModel c && c.Buddy.BuddyMode == chatMode && c.Buddy.Uid == uid);
        }

        private void EnsureChatWindow()
        {
            // The window and tab control are built once and then only hidden and shown.
            if (_chatWindow != null) return;
            _chatTabs = new TabControl();
            _chatWindow = new Window { Title = "聊天", Width = 650, Height = 380, Content = _chatTabs };
            // 关闭窗口即关闭所有会话（频道会退出），窗口本身隐藏以便再次使用
            _chatWindow.Closing += (s, e) =>
            {
                if (_disposed) return;
                // ToList takes a snapshot first, so releasing the views does not iterate the live
                // Items collection.
                foreach (var view in _chatTabs.Items.OfType<CloseEnabledTabItem>().Select(i => i.Content).OfType<ChatView>().ToList())
                    view.Release();
                // Cancelling keeps the window object so EnsureChatWindow can reuse it; the tabs
                // themselves stay in Items.
                e.Cancel = true;
                _chatWindow.Hide();
            };
        }

        /// <summary>
        /// "ReloadMemberListMsg"：键为群类型名加群号（如 "Corp12"），刷新对应会话的成员列表。
        /// </summary>
        private void ReloadMemberListAction(string key)
        {
            // BeginInvoke queues the refresh on the UI thread without blocking the sender of the
            // message.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_chatTabs == null) return;
                foreach (var view in _chatTabs.Items.OfType<CloseEnabledTabItem>().Select(i => i.Content).OfType<ChatView>())
                {
                    var c = (ChatViewModel)view.DataContext;
                    var uid = c.Buddy.Uid.ToString();
                    EnumChatGroupType type;
                    // Example: key "Corp12" with uid 12 matches the suffix "12", and "Corp" parses
                    // to EnumChatGroupType.Corp; any key whose prefix is not an enum name is
                    // skipped.
                    if (!key.EndsWith(uid) || !Enum.TryParse(key.Substring(0, key.Length - uid.Length), out type)) continue;
                    // Corp maps to team groups and every other type to club groups; the next check
                    // leaves out Channel and Friend.
                    var mode = type == EnumChatGroupType.Corp ? (int)BuddyType.GroupTeam : (int)BuddyType.GroupClub;
                    if (c.Buddy.BuddyMode == mode && type != EnumChatGroupType.Channel && type != EnumChatGroupType.Friend)
                        view.RefreshMemberList();
                }
            }));
        }

        #endregion

        #region Events

        private void CbStatus_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var status = CbStatus.SelectedItem as StatusModel;
            // 只处理用户的选择；由视图模型改变的状态不再发送
            if (_vm == null || status == null || status == _vm.SelectedStatus) return;
            _vm.SelectedStatusChangedCmd.Execute(new ExCommandParameter { Parameter = status });
        }

        private void Tree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A node that is not a BuddyNodeModel is passed as null.
            _vm?.SelectedBuddyChangedCmd.Execute(e.NewValue as BuddyNodeModel);
        }

        private void Tree_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var tree = (TreeView)sender;
            // A double-click opens a chat only when a buddy node is selected and the command
            // allows it.
            if (_vm != null && tree.SelectedItem is BuddyNodeModel && _vm.ShowChatCmd.CanExecute(null))
                _vm.ShowChatCmd.Execute(null);
        }

        #endregion
    }
}
