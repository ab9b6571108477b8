/*
 * Backs the team-invite screen: the constructor asks the search-add service for the current user's
 * buddies, and both invite commands send through that same service. Every service reply arrives as
 * raw bytes. A response header is read first, and its code decides between decoding the success
 * body and decoding an RpcError. Changes to bound properties and message boxes go through the
 * application dispatcher. Both invite paths share one callback, which clears UserName whatever the
 * outcome.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.Resources;
using FenneNia.UI.Controls;
using FenneNia.Domain.Entity;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOL.ViewModels
{
    public class SearchAddViewModel : LoLViewModelBase
    {
        /// <summary>
        /// Created in the constructor and used by the list load and by both invite commands.
        /// </summary>
        private readonly ISearchAddService _searchAddService;

        public SearchAddViewModel()
        {
            _searchAddService = new SearchAddService();
            // Must exist before the request goes out, because GetBuddiesListRespAction appends to
            // this collection rather than replacing it.
            BuddiesList = new ObservableCollection<BuddyNodeModel>();
            _searchAddService.GetUserList(UserInfo.Uid, GetBuddiesListRespAction);
        }

        private ObservableCollection<BuddyNodeModel> _myBuddiesList;
        public ObservableCollection<BuddyNodeModel> BuddiesList
        {
            get { return _myBuddiesList; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (_myBuddiesList == value)
                    return;
                _myBuddiesList = value;
                this.OnPropertyChanged(() => BuddiesList);
            }
        }

        private string _myUserName;
        public string UserName
        {
            get { return _myUserName; }
            set
            {
                if (_myUserName == value)
                    return;
                _myUserName = value;
                this.OnPropertyChanged(() => UserName);
            }
        }
        private ICommand _inviteUserCommand;

        public ICommand InviteUserCommand
        {
            get
            {
                // Created once on first access. The parameter is a uid, so the name argument is
                // left empty.
                return _inviteUserCommand ?? (_inviteUserCommand = new RelayCommand<long>(e =>
                {
                    _searchAddService.InviteJoinTeam(e, "", InviteUserCommandCallback);

                }));
            }
        }

        private ICommand _btninviteUserCommand;

        public ICommand BtnInviteUserCommand
        {
            get
            {
                return _btninviteUserCommand ?? (_btninviteUserCommand = new RelayCommand(() =>
                {
                    // Null, empty and whitespace-only input is ignored without any message.
                    if (UserName == null || UserName.Equals(string.Empty) || UserName.Trim().Equals(string.Empty))
                    {
                        return;
                    }
                    // Length is measured on the untrimmed text, so surrounding spaces count: 11
                    // characters are rejected and 10 are accepted.
                    if (UserName.Length > 10)
                    {
                        MetroMessageBox.Show("提示", "输入的字符串要小于10个字符。");
                        return;
                    }
                    // Inviting by name passes uid 0, the reverse of the list path.
                    _searchAddService.InviteJoinTeam(0, UserName, InviteUserCommandCallback);
                }));
            }
        }

        private void InviteUserCommandCallback(byte[] bytes)
        {
            // Only a slice of the reply is parsed into the header; the full array is kept for body
            // decoding.
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buffer);
            // On code 200 the body is never read; only a confirmation is shown.
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UserName = "";
                    MetroMessageBox.Show("提示", "邀请已发送。");
                });

                return;
            }
            // Any other code is treated as an error response decoded from the whole array.
            var packet = new RpcRespone<RpcError>();
            packet.Deserialize(ref bytes);
            Application.Current.Dispatcher.Invoke(()=>
            {
                UserName = "";
                MetroMessageBox.Show("提示", packet.Body.ErrorMsg);
            });
        }

        private void GetBuddiesListRespAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<GetBuddyListResp>();
                packet.Deserialize(ref bytes);
                var buddyInfos = packet.Body.BuddyInfos;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The nested Status initializer sets Id on the Status object that
                    // BuddyNodeModel already holds; it does not assign a new one.
                    foreach (BuddyNodeModel buddy in buddyInfos.Select(buddy => new BuddyNodeModel
                    {
                        Uid = buddy.Uid,
                        ParentId = 0,
                        Name = buddy.UserName,
                        Status = { Id = buddy.Status },
                        AvatarId = buddy.AvatarId,
                        Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(buddy.AvatarId)
                    }))
                    {
                        // Only buddies whose status id is 0 are kept. Repeated replies would add
                        // duplicates, since nothing is cleared.
                        if (buddy.Status.Id == 0)
                        {
                            BuddiesList.Add(buddy);
                        }
                    }
                });
                return;
            }
            var errPacket = new RpcRespone<RpcError>();
            errPacket.Deserialize(ref bytes);
            // On failure the list stays unchanged and the error text goes to ResDescription, set
            // without the dispatcher.
            ResDescription = errPacket.Body.ErrorMsg;
        }
    }
}
