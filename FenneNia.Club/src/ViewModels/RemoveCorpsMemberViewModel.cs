/*
 * Lists the members of a team and removes one of them after a yes/no prompt. The constructor asks
 * the team-member service for the members, and the reply refills MyBuddiesList on the UI thread
 * without the logged-in player. The reply also writes the member count back to the corps. There
 * are two remove commands: one takes a row model and checks uids, the other uses the typed
 * SearchPlayerName and compares names. Both refuse to remove the caller or the leader, then kick
 * by name, and a successful kick reloads the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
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
    /// 删除战队成员
    /// </summary>
    public class RemoveCorpsMemberViewModel : ClubViewModelBase
    {
        /// <summary>
        /// Every reload clears and refills this instance on the dispatcher.
        /// </summary>
        private ObservableCollection<InvitePlayerModel> _myBuddiesList =new ObservableCollection<InvitePlayerModel>();

        public ObservableCollection<InvitePlayerModel> MyBuddiesList {
            get
            {
                return _myBuddiesList;
            }
            // Assigning a new collection raises no change notification, so reloads reuse the
            // existing instance.
            set
            {
                _myBuddiesList = value;
               
            }
        }

        private readonly PlayerModel loginPlayer;

        private string _searchPlayerName;

        /// <summary>
        /// Its CorpsPeople is written back after each member load.
        /// </summary>
        private CorpsModel corps;

        public string SearchPlayerName
        {
            get
            {
                return _searchPlayerName;
            }
            set
            {
                // Every '$' and space is stripped before storing, e.g. "Ab $c d" becomes "Abcd".
                value = value.Replace("$", "").Replace(" ", "");
                _searchPlayerName = value;
                this.OnPropertyChanged(() => SearchPlayerName);
            }
        }

        private ICommand _removeUserCommand;
        public ICommand RemoveUserCommand
        {
            get
            {
                return _removeUserCommand;
            }
            set
            {
                _removeUserCommand = value;
                
            }
        }

        private ICommand _removeUserByIdCommand;
        public ICommand RemoveUserByIdCommand
        {
            get
            {
                return _removeUserByIdCommand;
            }
            set
            {
                _removeUserByIdCommand = value;
                
            }
        }

        private readonly IManageTeamMemberService _iService;
        public RemoveCorpsMemberViewModel(PlayerModel loginPlayer, CorpsModel corps)
        {

            _iService = new ManageTeamMemberService();
            // Row command: the parameter type selects the RemoveAction overload that takes an
            // InvitePlayerModel.
            _removeUserCommand = new RelayCommand<InvitePlayerModel>(RemoveAction);

            // Parameterless command: selects the overload that works from SearchPlayerName.
            _removeUserByIdCommand = new RelayCommand(RemoveAction);
            this.loginPlayer = loginPlayer;
            this.corps = corps;
            // The member list is requested as soon as the view model exists.
            GetUserList();
        }
        private void RemoveAction(InvitePlayerModel model)
        {
            try
            {
                if (model.Uid == loginPlayer.Uid)
                {
                    MetroMessageBox.Show("不能把自己移除该战队!");
                    return;
                }
                // The leader value is parsed as a long; a non-numeric value throws into the catch
                // below, which shows the message in ErrorDescription.
                if (long.Parse(corps.CorpsLeaderInfo.Value) == model.Uid)
                {
                    MetroMessageBox.Show("战队长不能被移除该战队!");
                    return;
                }
                var showResult = MetroMessageBox.Show(string.Format("您确定将{0}从战队中移除吗？", model.Name), MetroMessageBoxButton.YesNo);
                if (showResult == MetroMessageBoxResult.Yes)
                {
                    // Even on this uid-checked path, the kick request identifies the member by
                    // name.
                    _iService.KickTeamMember(corps.CorpsId, model.Name, (ex)=>{InvokeExceptionAction(ex.Message);}, InviteUserRespAction);
                }
            }
            catch (Exception ex)
            {

                ErrorDescription = ex.Message;
                Loger.ErrorFormat("(Club)Remove Corps Member is Failed {0}", ex.Message);
            }
        }
   
        private void RemoveAction()
        {
            try
            {
                // These checks are exact, case-sensitive string comparisons against the cleaned
                // search text.
                if (SearchPlayerName == loginPlayer.UserName)
                {
                    MetroMessageBox.Show("不能把自己移除该战队!");
                    return;
                }
                if (SearchPlayerName == corps.SelectLeader.Name)
                {
                    MetroMessageBox.Show("战队长不能被移除该战队!");
                    return;
                }
                var showResult = MetroMessageBox.Show(string.Format("您确定将{0}从战队中移除吗？", SearchPlayerName), MetroMessageBoxButton.YesNo);
                if (showResult == MetroMessageBoxResult.Yes)
                {
                    _iService.KickTeamMember(corps.CorpsId, SearchPlayerName, (ex)=>{InvokeExceptionAction(ex.Message);}, InviteUserRespAction);
                }

            }
            catch (Exception ex)
            {
                // On this path failures are shown in ErrorDescription and logged.
                ErrorDescription = ex.Message;
                Loger.ErrorFormat("(Club)Remove Corps Member is Failed {0}", ex.Message);
            }
        }


        /// <summary>
        /// Handles the kick response: success reloads the member list on the UI thread, and failure
        /// puts the server message in ResDescription.
        /// </summary>
        private void InviteUserRespAction(byte[] bytes)
        {
            //读取头部
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref headBytes);
            if (head.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    GetUserList();
                });
              
            }
            else
            {
                var baseResp = new RpcRespone<RpcError>();
                baseResp.Deserialize(ref bytes);
                ResDescription = baseResp.Body.ErrorMsg;
            }
        }

        public void GetUserList()
        {
            try
            {
                _iService.ManageTeamMember(corps.CorpsId, (ex)=>{InvokeExceptionAction(ex.Message);}, GetBuddiesListRespAction);
            }
            catch (Exception ex)
            {
                // Logs the stack trace rather than the message.
                Loger.ErrorFormat("(Club)GetUserList is Failed {0}", ex.StackTrace);
            }
        }
        /// <summary>
        /// Handles the member-list response and rebuilds the rows on the UI thread.
        /// </summary>
        private void GetBuddiesListRespAction(byte[] bytes)
        {
            //读取头部
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var head = new RespHeader();
            head.Deserialize(ref headBytes);
            if (head.Code == 200)
            {
                var resp = new RpcRespone<GetBuddyListResp>();
                resp.Deserialize(ref bytes);
                var buddyInfos = resp.Body.BuddyInfos;
               
                Application.Current.Dispatcher.Invoke(() => {
                    MyBuddiesList.Clear();
                    foreach (var buddyInfo in buddyInfos)
                    {
                        // The caller is left out of the rows but not out of the count: 5 entries
                        // from the server give 4 rows and CorpsPeople 5.
                        if (buddyInfo.Uid != loginPlayer.Uid)
                        {
                            var model = new InvitePlayerModel()
                            {
                                Uid = buddyInfo.Uid,
                                ParentId = 0,
                                IsRemove = true,
                                Name = buddyInfo.UserName,
                                Level = buddyInfo.Level,
                                AvatarId = buddyInfo.AvatarId,
                                Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(buddyInfo.AvatarId)
                            };
                            MyBuddiesList.Add(model);
                        }
                    }
                    if (corps.CorpsPeople != buddyInfos.Count)
                    {
                        corps.CorpsPeople = buddyInfos.Count;
                    }
                });


            }
            else
            {
                var baseResp = new RpcRespone<RpcError>();
                baseResp.Deserialize(ref bytes);
                // Failures loading the list set ErrorDescription, whereas kick failures set
                // ResDescription.
                ErrorDescription = baseResp.Body.ErrorMsg;
            }
        }
    }
}
