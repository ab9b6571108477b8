/*
 * Keeps a list of pending system requests and a bindable list of message cards, driven entirely by
 * Messenger channels registered in the constructor. New requests arrive as SysMessageReq objects
 * or as raw announcement packets; both go into _msgRequests and, depending on IsExpanded, either
 * rebuild the card list or add one animated card. Approve, reject and close commands on a card
 * send its Id back through the messenger, and HandleSysMessage completes the matching request,
 * removes it and refreshes the unread flag, the center state and the count badge. All card list
 * changes go through Dispatcher.Invoke so they run on the UI thread.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using FenneNia.Client.Models;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

#endregion

namespace FenneNia.Client.ViewModels
{
    public class MessageCenterViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// Every request not yet answered or cleared, in arrival order; it can hold more entries
        /// than are shown as cards, and an expanded center rebuilds its cards from it.
        /// </summary>
        private readonly List<SysMessageReq> _msgRequests = new List<SysMessageReq>();

        private ObservableCollection<MessageItemViewModel> _messageItemCollection;
        private bool _isExpanded;
        private Timer _timer;
        private int _countTime;
        /// <summary>
        /// Time the new-message sound last played; it starts at DateTime.MinValue, so the first
        /// message always plays a sound.
        /// </summary>
        private DateTime _lasTime;

        #region Init

        /// <summary>
        /// Wires every channel this view model listens on; the string keys must match the ones
        /// senders use, such as the card commands in MessageItemViewModel.
        /// </summary>
        public MessageCenterViewModel()
        {
            #region System Messages

            //同意的消息事件
            Messenger.Default.Register<long>(this, "SysApproveMsg", NotifyApprovedAction);

            //拒绝的消息事件
            Messenger.Default.Register<long>(this, "SysRejectedMsg", NotifyRejectedAction);

            //忽视的消息事件
            Messenger.Default.Register<long>(this, "SysUnhandledMsg", NotifyUnhandledAction);

            //删除单个消息
            Messenger.Default.Register<long>(this, "SysDeleteMsg", NotifyDeletedMsgAction);

            //新消息的消息事件
            Messenger.Default.Register<SysMessageReq>(this, "SysMessageCenterMsg", NewSysMessageInvoke);


            //更新消息列表的消息事件
            Messenger.Default.Register<bool>(this, "ReadCenterMessage", NotifyUpdateCollectionAction);

            //消息动画播放完成的消息事件
            Messenger.Default.Register<long>(this, "AnimationCompletedMessage", NotifyAnimationCompletedMessageAction);

            //删除指定类型的消息
            Messenger.Default.Register<string>(this, "SysDeleteMessageByName", ClearMessageByName);

            //系统公告的消息事件
            Messenger.Default.Register<byte[]>(this, "NotifyAnnouncement", NotifyAnnouncementAction);

            #endregion
        }

        #endregion

        private void OnElapsed(Object sender, ElapsedEventArgs e)
        {
            if (_countTime < 1)
            {
                _countTime = 0;
            }

            _countTime++;
        }

        #region Properties

        /// <summary>
        /// Created lazily on first read, so it is never null for bindings or for the count checks
        /// below.
        /// </summary>
        public ObservableCollection<MessageItemViewModel> MessageItemCollection
        {
            get
            {
                return _messageItemCollection ?? (_messageItemCollection = new ObservableCollection<MessageItemViewModel>());
            }
        }

        /// <summary>
        /// True while the full list is shown; it is set from the ReadCenterMessage channel and
        /// cleared when the last card goes away.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                SetProperty(ref _isExpanded, value);
            }
        }

        #endregion

        #region Methods

        private void NotifyApprovedAction(long id)
        {
            HandleSysMessage(id, SysMessageResult.Approved);
        }

        private void NotifyRejectedAction(long id)
        {
            HandleSysMessage(id, SysMessageResult.Rejected);
        }

        private void NotifyUnhandledAction(long id)
        {
            HandleSysMessage(id, SysMessageResult.Unhandled);
        }

        /// <summary>
        /// Closing a single card reports the request as Unhandled, the same result as dismissing
        /// it.
        /// </summary>
        private void NotifyDeletedMsgAction(long id)
        {
            HandleSysMessage(id, SysMessageResult.Unhandled);
        }

        /// <summary>
        /// Opening (true) rebuilds the cards from every pending request and marks unread; closing
        /// (false) only clears the cards and leaves _msgRequests intact, so the requests come back
        /// the next time it opens.
        /// </summary>
        private void NotifyUpdateCollectionAction(bool isUpdate)
        {
            IsExpanded = isUpdate;

            if (!isUpdate)
            {
                //清空消息中心
                if (MessageItemCollection.Count > 0)
                {
                    CollectionClear();
                }
            }
            else
            {
                //更新消息列表
                if (_msgRequests.Count > 0)
                {
                    // With no pending requests the open path leaves the existing cards untouched
                    // and sends no unread signal.
                    Messenger.Default.Send(true, "SysUnreadMessage");
                    CollectionClear();
                    foreach (var m in _msgRequests)
                    {
                        // false turns off the entry animation for rebuilt cards, unlike single
                        // arrivals while collapsed.
                        CollectionAdd(m, false);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the card whose animation finished but leaves its request in _msgRequests, so it
        /// stays pending and reappears when the center is expanded; when the last card goes, the
        /// center is told it is empty.
        /// </summary>
        private void NotifyAnimationCompletedMessageAction(long id)
        {
            if (MessageItemCollection.Count > 0)
            {
                CollectionRemoveById(id);
            }
            if (MessageItemCollection.Count == 0)
            {
                Messenger.Default.Send(false, "ControlCenterStateMessage");
            }
        }

        /// <summary>
        /// Card Ids are the request Uids (see CollectionAdd), so one id finds both. The request is
        /// completed through SetResult with its own Parameter echoed back and the chosen result,
        /// then dropped; an unknown id only refreshes the indicators.
        /// </summary>
        private void HandleSysMessage(long id, SysMessageResult result)
        {
            var model = MessageItemCollection.FirstOrDefault(p => p.MessageItem.Id == id);
            if (model != null)
            {
                CollectionRemove(model);
            }
            var req = _msgRequests.FirstOrDefault(p => p.Uid == id);
            if (req != null)
            {
                req.SetResult(new SysMessageResp
                {
                    OutParam = req.Parameter,
                    Result = result
                });
                _msgRequests.Remove(req);
            }
            // The unread flag clears only when nothing is shown and nothing is pending; the center
            // closes as soon as no cards remain, even if requests are still pending.
            if (MessageItemCollection.Count == 0 && _msgRequests.Count == 0)
            {
                Messenger.Default.Send(false, "SysUnreadMessage");
            }

            if (MessageItemCollection.Count == 0)
            {
                Messenger.Default.Send(false, "ControlCenterStateMessage");
                IsExpanded = false;
            }

            // Counts above 99 send no update here, so the badge keeps its previous text; for
            // example dropping from 150 to 149 leaves it showing 99+.
            var msgNumber = _msgRequests.Count;
            if (msgNumber <= 99)
            {
                Messenger.Default.Send(msgNumber.ToString(), "GetMessageNumberMessage");
            }
        }

        private void NewSysMessageInvoke(SysMessageReq request)
        {
            // Plays the sound at most once per second: arrivals at 0 s, 0.5 s and 1.2 s play it at
            // 0 s and 1.2 s only.
            if (DateTime.Now.AddSeconds(-1) > _lasTime)
            {
                AppSounds.New.Play();
                _lasTime = DateTime.Now;
            }

            // While expanded, the request is appended and the whole list rebuilt; while collapsed,
            // old cards are trimmed, one animated card is added, and unread and center state are
            // raised.
            if (IsExpanded)
            {
                _msgRequests.Add(request);
                NotifyUpdateCollectionAction(IsExpanded);
            }
            else
            {
                CheckMessage();
                CollectionAdd(request, true);

                _msgRequests.Add(request);
                Messenger.Default.Send(true, "SysUnreadMessage");
                Messenger.Default.Send(true, "ControlCenterStateMessage");
            }
            var msgNumber = _msgRequests.Count;
            // The badge shows the exact count below 99 and 99+ from 99 on; for example 98 shows
            // 98, while 99 already shows 99+.
            Messenger.Default.Send(msgNumber < 99 ? msgNumber.ToString() : "99+", "GetMessageNumberMessage");
        }

        /// <summary>
        /// 系统公告消息通知
        /// </summary>
        /// <param name="bytes"></param>
        private void NotifyAnnouncementAction(byte[] bytes)
        {
            // Reads 18 bytes starting at offset 4 into a RespHeader; only code 200 goes on to
            // decode the body from the full buffer.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                var result = new RpcRespone<AnnouncementMessage>();
                result.Deserialize(ref bytes);
                var player = result.Body;
                // A success with no body is dropped without any notice.
                if (player == null)
                {
                    return;
                }

                // Runs synchronously on the UI thread because it touches the bound collection and
                // the shared fields; the steps mirror NewSysMessageInvoke.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Type 0 becomes an Info card with only an OK button; any other value becomes
                    // an Approve card with approve and reject buttons.
                    var request = new SysMessageReq(player.Name, player.Content,
                        player.Type == 0 ? SysMessageType.Info : SysMessageType.Approve, null);
                    if (DateTime.Now.AddSeconds(-1) > _lasTime)
                    {
                        AppSounds.New.Play();
                        _lasTime = DateTime.Now;
                    }

                    if (IsExpanded)
                    {
                        _msgRequests.Add(request);
                        NotifyUpdateCollectionAction(IsExpanded);
                    }
                    else
                    {
                        CheckMessage();
                        CollectionAdd(request, true);

                        _msgRequests.Add(request);
                        Messenger.Default.Send(true, "SysUnreadMessage");
                        Messenger.Default.Send(true, "ControlCenterStateMessage");
                    }
                    var msgNumber = _msgRequests.Count;
                    Messenger.Default.Send(msgNumber < 99 ? msgNumber.ToString() : "99+", "GetMessageNumberMessage");
                });
            }
            else
            {
                // Any non-200 code decodes the body as RpcError and only logs it; nothing is shown
                // to the player.
                var ret2 = new RpcRespone<RpcError>();
                ret2.Deserialize(ref bytes);
                Loger.ErrorFormat("(MessageCenter)Notify Announcement Action Error. {0}", ret2.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Removes cards one at a time until no card with that name remains, then drops the
        /// matching requests without calling SetResult on them, and refreshes the indicators with
        /// the same rules as HandleSysMessage.
        /// </summary>
        private void ClearMessageByName(string messageName)
        {
            //先在Collection移除，然后在Request移除
            MessageItemViewModel model;
            while (MessageItemCollection.Count > 0)
            {
                model = MessageItemCollection.Where(r => r.MessageItem.Name == messageName).FirstOrDefault();
                if (model == null)
                {
                    break;
                }
                CollectionRemove(model);
            }
            _msgRequests.RemoveAll(r => r.Name == messageName);

            if (MessageItemCollection.Count == 0 && _msgRequests.Count == 0)
            {
                Messenger.Default.Send(false, "SysUnreadMessage");
            }

            if (MessageItemCollection.Count == 0)
            {
                Messenger.Default.Send(false, "ControlCenterStateMessage");
                IsExpanded = false;
            }
            var msgNumber = _msgRequests.Count;
            if (msgNumber <= 99)
            {
                Messenger.Default.Send(msgNumber.ToString(), "GetMessageNumberMessage");
            }
        }

        /// <summary>
        /// Keeps the collapsed card list short: with 4 cards, the oldest (index 0) is removed
        /// before the new one is added, so the list stays at 4.
        /// </summary>
        private void CheckMessage()
        {
            if (MessageItemCollection.Count > 3)
            {
                CollectionRemove(0);
            }
        }

        void IWorkSpace.Refresh()
        {
            
        }

        void IWorkSpace.ClearUp()
        {
            
        }

        /// <summary>
        /// Reading Name through IWorkSpace always throws NotSupportedException.
        /// </summary>
        string IWorkSpace.Name
        {
            get { throw new NotSupportedException(); }
        }

        void IWorkSpace.Release()
        {
            
        }

        #region Collection

        /// <summary>
        /// Copies the request into a card model; Id is the request Uid, which is how the approve,
        /// reject and close channels find it again. CreateTime is the local time of display,
        /// formatted with the invariant culture.
        /// </summary>
        private void CollectionAdd(SysMessageReq request, bool isExecuteAnimation)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageItemViewModel model = new MessageItemViewModel
                {
                    MessageItem =
                        new MessageItemModel
                        {
                            Id = request.Uid,
                            Name = request.Name,
                            Content = request.Content,
                            CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture),
                            SystemMessageType = request.SystemMessageType
                        },
                    IsExecute = isExecuteAnimation
                };
                // Button visibility is set before the card is added, since those properties raise
                // no change notification.
                model.InitBtnByMessageType();
                MessageItemCollection.Add(model);
            });
        }

        private void CollectionRemove(int index)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageItemCollection.RemoveAt(index);
            });
        }

        /// <summary>
        /// IsDelete is set before removal so bindings on the card can react; Invoke waits, so the
        /// callers' count checks afterwards see the removal.
        /// </summary>
        private void CollectionRemove(MessageItemViewModel obj)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                obj.IsDelete = true;
                MessageItemCollection.Remove(obj);
            });
        }


        private void CollectionRemoveById(long id)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var model = MessageItemCollection.FirstOrDefault(p => p.MessageItem.Id == id);
                if (model != null)
                {
                    model.IsDelete = true;
                    MessageItemCollection.Remove(model);
                }
            });
        }

        private void CollectionClear()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageItemCollection.Clear();
            });
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// One card in the center; its commands do not change the list themselves but send the card Id
    /// to MessageCenterViewModel through the messenger.
    /// </summary>
    public class MessageItemViewModel : BindableBase
    {
        #region Private Fields

        private MessageItemModel _messageItem;
        private bool _isExecute;
        private bool _isDelete;
        #endregion

        #region Init
        public MessageItemViewModel()
        {
            ApprovedCmd = new RelayCommand(ApprovedInvoke);
            RejectedCmd = new RelayCommand(RejectedInvoke);
            DoCloseCmd = new RelayCommand(DoCloseInvoke);
        }
        #endregion

        #region Commands

        public System.Windows.Input.ICommand ApprovedCmd { get; private set; }

        public System.Windows.Input.ICommand RejectedCmd { get; private set; }


        public System.Windows.Input.ICommand DoCloseCmd { get; private set; }

        #endregion

        #region Properties

        public MessageItemModel MessageItem
        {
            get
            {
                return _messageItem;
            }
            set
            {
                SetProperty(ref _messageItem, value);
            }
        }

        public Visibility ApprovedBtnVisibility { get; set; }

        public Visibility RejectedBtnVisibility { get; set; }

        public Visibility OkBtnVisibility { get; set; }

        /// <summary>
        /// True for cards added one at a time while collapsed and false for rebuilt ones; raises
        /// change notification on every set.
        /// </summary>
        public bool IsExecute
        {
            get
            {
                return _isExecute;
            }
            set
            {
                _isExecute = value;
                OnPropertyChanged("IsExecute");
            }
        }

        public bool IsDelete
        {
            get
            {
                return _isDelete;
            }
            set
            {
                SetProperty(ref _isDelete, value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Info cards show only OK, Approve cards show approve and reject; any other type, or a
        /// null MessageItem, leaves all three at the Visibility default, Visible.
        /// </summary>
        public void InitBtnByMessageType()
        {

            if (MessageItem != null)
                switch (MessageItem.SystemMessageType)
                {
                    case SysMessageType.Info:
                        ApprovedBtnVisibility = Visibility.Collapsed;
                        RejectedBtnVisibility = Visibility.Collapsed;
                        OkBtnVisibility = Visibility.Visible;
                        break;

                    case SysMessageType.Approve:
                        ApprovedBtnVisibility = Visibility.Visible;
                        RejectedBtnVisibility = Visibility.Visible;
                        OkBtnVisibility = Visibility.Collapsed;
                        break;
                }
        }

        /// <summary>
        /// MessageItem must be set before a command runs; the center then completes the request as
        /// Approved.
        /// </summary>
        private void ApprovedInvoke()
        {
            Messenger.Default.Send(MessageItem.Id, "SysApproveMsg");
        }

        private void RejectedInvoke()
        {
            Messenger.Default.Send(MessageItem.Id, "SysRejectedMsg");
        }

        /// <summary>
        /// Close goes through SysDeleteMsg, which the center treats as Unhandled.
        /// </summary>
        private void DoCloseInvoke()
        {
            Messenger.Default.Send(MessageItem.Id, "SysDeleteMsg");
        }
        #endregion
    }
}
