/*
 * Backs the invite dialog. On construction it requests the buddy list, and on success it adds the
 * buddies whose status is 0 to BuddiesList on the UI thread. Two commands send a room invitation
 * through the invite service, either by a buddy's uid or by the typed InviteName. Every response
 * callback first decodes a header from the raw bytes and treats code 200 as success. On failure it
 * decodes an RpcError body instead. Request exceptions are only logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Services;
using FenneNia.Hearthstone.Views;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.Hearthstone.ViewModels
{
    class InviteJoinViewModel : BindableBase
    {
        private string _inviteName;
        private readonly IInviteJoinService _inviteJoinService;
        /// <summary>
        /// Backing list for BuddiesList; it is only ever set through that getter.
        /// </summary>
        private ObservableCollection<BuddyNodeModel> _buddiesList;

        public InviteJoinViewModel()
        {
            _inviteJoinService = new InviteJoinService();

            InviteBuddyCmd = new RelayCommand<long>(InviteBuddyInvoke);
            InvitePlayerCmd = new RelayCommand(InvitePlayerInvoke);

            // The request goes out as soon as the view model is built, so buddies arrive
            // asynchronously after the dialog is already bound to the empty list.
            ImService.GetBuddiesListRequest(ex => ExceptionAction(ex.Message), GetBuddiesListRespAction);
        }

        #region Command
        public ICommand InviteBuddyCmd { get; set; }
        public ICommand InvitePlayerCmd { get; set; }
        #endregion

        #region Model
        public string InviteName
        {
            get { return _inviteName; }
            set { this.SetProperty(ref _inviteName, value); }
        }
        /// <summary>
        /// Created on first access, so the view binding and the response handler share one
        /// instance.
        /// </summary>
        public ObservableCollection<BuddyNodeModel> BuddiesList => _buddiesList ?? (_buddiesList = new ObservableCollection<BuddyNodeModel>());
        #endregion

        #region Method

        /// <summary>
        /// 邀请好友
        /// </summary>
        void InviteBuddyInvoke(long uid)
        {
            // The buddy path sends the uid with an empty name and routes the reply to
            // InviteBuddyRespAction.
            _inviteJoinService.InviteJoinRoomReq(uid, string.Empty, ex => ExceptionAction(ex.Message), InviteBuddyRespAction);
        }

        void InviteBuddyRespAction(byte[] bytes)
        {
            var header = new RespHeader();
            var headerbytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            header.Deserialize(ref headerbytes);

            // Any code other than 200 counts as failure, and the rest of the buffer is then read
            // as an RpcError rather than a result.
            if (header.Code != 200)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Loger.ErrorFormat("(Hs)Invite Buddy Failed. {0}", packet.Body.ErrorMsg);
                Application.Current.Dispatcher.BeginInvoke(new Action(() => MetroMessageBox.Show("提示", packet.Body.ErrorMsg)));
            }
        }

        /// <summary>
        /// 邀请玩家
        /// </summary>
        void InvitePlayerInvoke()
        {
            // The player path sends uid 0 with the typed name; if InviteName was never edited, it
            // is null here.
            _inviteJoinService.InviteJoinRoomReq(0, InviteName, ex => ExceptionAction(ex.Message), InvitePlayerRespAction);
        }

        void InvitePlayerRespAction(byte[] bytes)
        {
            var header = new RespHeader();
            var headerbytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            header.Deserialize(ref headerbytes);

            if (header.Code != 200)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Loger.ErrorFormat("(Hs)Invite Player Failed. {0}", packet.Body.ErrorMsg);
                // BeginInvoke queues the dialog on the UI thread without blocking the response
                // callback.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => MetroMessageBox.Show("提示", packet.Body.ErrorMsg)));
            }
        }

        /// <summary>
        /// 获取好友列表
        /// </summary>
        void GetBuddiesListRespAction(byte[] bytes)
        {
            var header = new RespHeader();
            var headerbytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            header.Deserialize(ref headerbytes);

            if (header.Code == 200)
            {
                var packet = new RpcRespone<GetBuddyListResp>();
                packet.Deserialize(ref bytes);

                var buddyInfos = packet.Body.BuddyInfos;
                // Invoke blocks until the rows are added on the UI thread, where the bound
                // ObservableCollection has to be changed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var buddyInfo in buddyInfos)
                    {
                        // Only entries with Status 0 are listed and every other status is skipped;
                        // for example, buddies with statuses 0, 1, 0 give two rows.
                        if (buddyInfo.Status == 0)
                        {
                            // The avatar image is resolved from AvatarId here, so each row carries
                            // both the id and the ready image.
                            var buddy = new BuddyNodeModel
                            {
                                Uid = buddyInfo.Uid,
                                ParentId = 0,
                                Name = buddyInfo.UserName,
                                Status = { Id = buddyInfo.Status },
                                AvatarId = buddyInfo.AvatarId,
                                Level = buddyInfo.Level,
                                Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(buddyInfo.AvatarId),
                            };
                            // Rows are appended to whatever the list already holds; nothing clears
                            // it first.
                            BuddiesList.Add(buddy);
                        }
                    }
                });
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);

                Loger.ErrorFormat("(Hs)Get Buddies List Failed. {0}", packet.Body.ErrorMsg);
                Application.Current.Dispatcher.BeginInvoke(new Action(() => MetroMessageBox.Show("提示", packet.Body.ErrorMsg)));
            }
        }

        /// <summary>
        /// Shared error sink for every request; it writes the message to the log and gives the user
        /// no feedback.
        /// </summary>
        void ExceptionAction(string msg)
        {
            Loger.ErrorFormat("(Hs)Exception. {0}", msg);
        }
        #endregion
    }
}
