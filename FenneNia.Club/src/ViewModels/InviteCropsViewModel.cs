/*
 * Loads the friend list for a club team and sends team invitations, passing failures to the base
 * view model. The constructor stores the club and team ids and requests the friend list at once.
 * The reply rebuilds MyBuddiesList on the UI dispatcher. Both invite commands make the same
 * service call: one takes a friend row picked from the list, the other takes the typed
 * SearchPlayerName. Every reply is read the same way: the header is decoded first, and any code
 * other than 200 is read as an RpcError whose message is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;
using FenneNia.UI.ViewModel;

namespace FenneNia.Club.ViewModels
{
    public class InviteCropsViewModel : ClubViewModelBase
    {
        #region Members

        private string _searchPlayerName;
        private CorpsModel _corps;
        private long _clubId;
        private readonly IInviteCropsService _inviteService;       
        /// <summary>
        /// Created once and filled in place, so bindings made at construction keep seeing updates;
        /// the setter raises no change notification.
        /// </summary>
        private ObservableCollection<InvitePlayerModel> _myBuddiesList = new ObservableCollection<InvitePlayerModel>();

        #endregion

        #region Properties 

        public ObservableCollection<InvitePlayerModel> MyBuddiesList
        {
            get { return _myBuddiesList; }
            set { _myBuddiesList = value; }
        }

        public string SearchPlayerName
        {
            get { return _searchPlayerName; }
            set
            {
                // Strips every dollar sign and space before storing, so " $a b" becomes "ab"; a
                // null value throws here because Replace is called on it.
                value = value.Replace("$", "").Replace(" ", "");
                _searchPlayerName = value;
                OnPropertyChanged(() => SearchPlayerName);
            }
        }

        public ICommand InviteUserCommand { get; set; }

        public ICommand InviteUserByIdCommand { get; set; }

        #endregion

        #region Constructed

        public InviteCropsViewModel(CorpsModel corps, long clubId)
        {
            _inviteService = new InviteCropsService();
            InviteUserCommand = new RelayCommand<InvitePlayerModel>(InviteAction);
            InviteUserByIdCommand = new RelayCommand(InviteAction);
            _clubId = clubId;
            _corps = corps;
            // Runs only after _clubId and _corps are set, because the request reads both.
            GetUserList();
        }

        #endregion
        
        #region Implemented

        /// <summary>
        /// Invites the friend by its Name; CorpsGameInfo.Value must hold a decimal integer, or
        /// int.Parse throws before any request is sent.
        /// </summary>
        private void InviteAction(InvitePlayerModel model)
        {
            _inviteService.InviteTeamMember(int.Parse(_corps.CorpsGameInfo.Value), model.Name, ex =>
            {
                InvokeExceptionAction(ex.Message);
            }, InviteUserRespAction);
        }

        private void InviteAction()
        {
            _inviteService.InviteTeamMember(int.Parse(_corps.CorpsGameInfo.Value), SearchPlayerName, ex =>
            {
                InvokeExceptionAction(ex.Message);
            }, InviteUserRespAction);
        }

        /// <summary>
        /// Only failures change state: a 200 reply is accepted without reading its body, and any
        /// other code puts the RpcError message in ResDescription.
        /// </summary>
        private void InviteUserRespAction(byte[] bytes)
        {
            var head = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref head);
            if (responseHeader.Code != 200)
            {
                var respPacket = new RpcRespone<RpcError>();
                respPacket.Deserialize(ref bytes);
                ResDescription = respPacket.Body.ErrorMsg;
            }
        }

        public void GetUserList()
        {
            try
            {
                // Exceptions thrown while building or sending the request land in the catch below;
                // failures the service reports later arrive through this callback instead.
                _inviteService.GetClubFriend(_clubId, long.Parse(_corps.CorpsGameInfo.Value), ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, GetBuddiesListRespAction);
            }
            catch (Exception e)
            {
                ErrorDescription = e.Message;
                Loger.ErrorFormat("(Club)GetUserList is Failed{0}", e.StackTrace);
            }
        }

        /// <summary>
        /// On success the whole friend list is replaced; on failure the old list is kept and the
        /// RpcError message goes to ErrorDescription.
        /// </summary>
        private void GetBuddiesListRespAction(byte[] bytes)
        {
            var head = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref head);
            if (responseHeader.Code == 200)
            {
                var resp = new RpcRespone<GetBuddyListResp>();
                resp.Deserialize(ref bytes);
                var buddyInfos = resp.Body.BuddyInfos;
                // The callback is not assumed to run on the UI thread, so the bound collection is
                // cleared and refilled through the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    MyBuddiesList.Clear();
                    // Deferred projection: it runs during the foreach below, still inside the
                    // dispatcher call, and every row starts with ParentId 0 and IsRemove false.
                    var infoList = buddyInfos.Select(buddy => new InvitePlayerModel()
                    {
                        Uid = buddy.Uid,
                        ParentId = 0,
                        IsRemove = false,
                        Name = buddy.UserName,
                        Level = buddy.Level,
                        AvatarId = buddy.AvatarId,
                        Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(buddy.AvatarId),
                    });
                    foreach (var item in infoList)
                    {
                        MyBuddiesList.Add(item);
                    }
                });
            }
            else
            {
                var respPacket = new RpcRespone<RpcError>();
                respPacket.Deserialize(ref bytes);
                ErrorDescription = respPacket.Body.ErrorMsg;
            }
        }

        #endregion
    }
}
