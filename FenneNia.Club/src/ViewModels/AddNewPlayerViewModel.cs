/*
 * Backs the dialog for inviting players into the current club. On construction it requests the
 * contact list and fills BuddiesList from the reply. The user then invites either a listed contact
 * or a name typed into SearchPlayerName. Each invitation goes out with the logged-in player's uid
 * and the club id. Replies are checked by their header code, and a reply other than 200 is decoded
 * as an RpcError whose message goes through the base class.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.Club.ViewModels
{
    /// <summary>
    /// 邀请玩家
    /// </summary>
    public class AddNewPlayerViewModel : ClubViewModelBase
    {
        private readonly PlayerModel _loginPlayer;
        private string _searchPlayerName;
        private ObservableCollection<InvitePlayerModel> _myBuddiesList;
        private readonly ClubModel _currentplayerClubmodel;

        /// <summary>
        /// 搜索玩家姓名
        /// </summary>
        public string SearchPlayerName
        {
            get => _searchPlayerName;
            set
            {
                // Every '$' and space is removed before the value is stored, so "Ab $c" becomes
                // "Abc". The value must not be null, since Replace is called on it first.
                value = value.Replace("$", "").Replace(" ", "");
                SetProperty(ref _searchPlayerName, value);
            }

        }

        /// <summary>
        /// 联系人列表
        /// </summary>
        public ObservableCollection<InvitePlayerModel> BuddiesList
        {
            // The collection is created on first access, so the binding and the reply handler
            // always share one instance.
            get { return _myBuddiesList ?? (_myBuddiesList = new ObservableCollection<InvitePlayerModel>()); }
        }

        public AddNewPlayerViewModel(PlayerModel loginPlayer, ClubModel currentplayerClubmodel)
        {
            _loginPlayer = loginPlayer;
            // The service must be assigned before GetUserList runs, because that call uses it
            // right away.
            _iInviteService = new InviteClubMemberService();
            _currentplayerClubmodel = currentplayerClubmodel;
            GetUserList();
            // The typed command invites the clicked contact, while the parameterless one invites
            // whatever name is in SearchPlayerName.
            InviteUserCommand = new RelayCommand<InvitePlayerModel>(InviteAction);
            InviteUserByIdCommand = new RelayCommand(InviteAction);
        }

        public ICommand InviteUserCommand { get; set; }
        public ICommand InviteUserByIdCommand { get; set; }



        /// <summary>
        /// 邀请
        /// </summary>
        private void InviteAction(InvitePlayerModel model)
        {
            _iInviteService.InviteClubMemberArgs(_loginPlayer.Uid, model.Name, _currentplayerClubmodel.ClubID,
                 ex => InvokeExceptionAction(ex.Message), InviteUserRespAction);
        }

        private void InviteAction()
        {
            _iInviteService.InviteClubMemberArgs(_loginPlayer.Uid, SearchPlayerName, _currentplayerClubmodel.ClubID,
                 ex => { InvokeExceptionAction(ex.Message); }, InviteUserRespAction);
        }

        private void InviteUserRespAction(byte[] bytes)
        {
            // A header slice is read from the reply and deserialized first, so Code can be checked
            // before the body type is chosen.
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MetroMessageBox.Show("已发送邀请，等待玩家回复!", MetroMessageBoxButton.OK);
                }));
             
            }
            else
            {
                // On failure the whole reply is decoded as an RpcError, and its text goes to
                // ResDescription, which logs it and shows a message box.
                var rep = new RpcRespone<RpcError>();
                rep.Deserialize(ref bytes);
                ResDescription = rep.Body.ErrorMsg;
            }
        }
        private readonly IInviteClubMemberService _iInviteService;
        /// <summary>
        /// 获取玩家列表
        /// </summary>
        public void GetUserList()
        {
            try
            {
                _iInviteService.GetBuddiesListRequest(ex => InvokeExceptionAction(ex.Message),
                    GetBuddiesListRespAction);
            }
            catch (Exception ex)
            {
                // This catches only exceptions thrown while sending, not errors inside the reply;
                // the message goes to ErrorDescription and the stack trace to the log.
                ErrorDescription = ex.Message;
                Loger.ErrorFormat("(Club)GetBuddiesList Failed. {0}", ex.StackTrace);
            }
        }
        private void GetBuddiesListRespAction(byte[] bytes)
        {
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            if (header.Code == 200)
            {
                var rep = new RpcRespone<GetBuddyListResp>();
                rep.Deserialize(ref bytes);
                var buddyInfos = rep.Body.BuddyInfos;
                // Invoke runs the update synchronously on the UI thread, where the bound
                // ObservableCollection has to be changed.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing first replaces the list as a whole, so a repeated request does not
                    // duplicate contacts.
                    BuddiesList.Clear();
                    // Each contact becomes an InvitePlayerModel with IsRemove set to false and
                    // ParentId set to 0, and its Avatar is resolved from AvatarId.
                    foreach (var buddy in
                        buddyInfos.Select(buddy => new InvitePlayerModel
                        {
                            Uid = buddy.Uid,
                            IsRemove = false,
                            ParentId = 0,
                            Level = buddy.Level,
                            Name = buddy.UserName,
                            AvatarId = buddy.AvatarId,
                            Avatar = buddy.AvatarId.GetAvatarByAvatarId()
                        }))
                    {
                        BuddiesList.Add(buddy);
                    }
                }));
            }
            else
            {
                var re = new RpcRespone<RpcError>();
                re.Deserialize(ref bytes);
                // Unlike the invite reply, a failed contact list goes to ErrorDescription, so it
                // is logged but no message box appears.
                ErrorDescription = re.Body.ErrorMsg;
            }
        }
    }
}
