/*
 * Drives the join-club screen: a ranked list of recommended clubs, a search by club name and join
 * requests, with a nested ClubAddViewModel for the other tab. The constructor requests recommended
 * clubs at once. SelectIndex switches tabs: index 0 resets the search and reloads recommendations,
 * and any other index refreshes ClubAddViewModel. Both list replies turn each ClubInfoResult into
 * a ClubModel through GetClubModelByWebModel on the UI dispatcher, numbering clubs from 1 in
 * response order. Every reply is decoded header first, then as the success body when the code is
 * 200, or as an RpcError whose message is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;
using FenneNia.UI.ViewModel;

namespace FenneNia.Club.ViewModels
{
    public class JoinClubViewModel : ClubViewModelBase
    {
        #region Members 

        private readonly PlayerModel player;
        private string _searchClubName;
        private ClubAddViewModel _addClubViewModel;
        private int _selectIndex;
        public ClubAddViewModel AddClubViewModel
        {
            get { return _addClubViewModel; }
            set
            {
                _addClubViewModel = value;
                this.OnPropertyChanged(() => AddClubViewModel);
            }
        }
        public string SearchClubName
        {
            get { return _searchClubName; }
            set
            {
                // Same cleanup as the player search: dollar signs and spaces are removed, so the
                // empty string assigned on tab 0 stays empty.
                value = value.Replace("$", "").Replace(" ", "");
                _searchClubName = value;
                OnPropertyChanged(() => SearchClubName);
            }
        }
        public string SortString
        {
            get { return _sortString; }
            set { _sortString = value; }
        }
        /// <summary>
        /// The recommended list is visible at start and search results are hidden.
        /// </summary>
        private bool _commontClubDisPlay = true;
        /// <summary>
        /// Passed unchanged as the sort argument of every name search; nothing in this class
        /// changes it.
        /// </summary>
        private string _sortString = " integral asc";
        private bool _searchClubDisplay;
        private IJoinClubService _iJoinServece;
        private ICommand _searchCmd;
        private ObservableCollection<ClubModel> _playModelList;
        private ObservableCollection<ClubModel> _searchModelList;

        #endregion

        #region Constructed

        public JoinClubViewModel(PlayerModel player, ControlContentViewModel controlContent)
        {
            this.player = player;
            _iJoinServece = new JoinClubService();
            _searchModelList = new ObservableCollection<ClubModel>();
            ApplyJoinCmd = new RelayCommand<ClubModel>(ApplyJoinClubInvoke);
            // Requested before AddClubViewModel and SearchCmd exist; the reply handler uses
            // neither.
            GetRecommendClub();
            AddClubViewModel = new ClubAddViewModel(player, controlContent);
            _searchCmd = new RelayCommand(SearchClubInvoke);
        }

        public void RefrshJoinData()
        {
            GetRecommendClub();
        }

        #endregion

        #region Properties 

        public ObservableCollection<ClubModel> PlayModelList
        {
            get { return _playModelList; }
            set
            {
                _playModelList = value;
                OnPropertyChanged(() => PlayModelList);
            }
        }
        public ObservableCollection<ClubModel> SearchModelList
        {
            get { return _searchModelList; }
            set { _searchModelList = value; }
        }

        public ICommand ApplyJoinCmd { get; set; }

        public ICommand SearchCmd
        {
            get { return _searchCmd; }
            set { _searchCmd = value; }
        }

        public int SelectIndex
        {
            get { return _selectIndex; }
            set
            {
                _selectIndex = value;
                // The field is set first because ChangeModules reads SelectIndex; the tab's
                // refresh is requested before the change is raised.
                ChangeModules();
                this.OnPropertyChanged(() => SelectIndex);
            }
        }
        private void ChangeModules()
        {
            // Tab 0 returns from search results to the recommended list: the display flags flip
            // back, the search box is emptied and recommendations are requested again.
            if (SelectIndex == 0)
            {
                CommontClubDisPlay = true;
                SearchClubDisplay = false;
                SearchClubName = "";
                RefrshJoinData();
            }
            else
            {
                // Any non-zero index, negative values included, counts as the other tab.
                AddClubViewModel.RefreshData();
            }
        }
        #endregion

        #region Implemented

        private void GetRecommendClub()
        {
            try
            {
                // Synchronous throws are caught below into ErrorDescription; asynchronous failures
                // come back through this callback.
                _iJoinServece.GetClubLimitListArgs(ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, GetCommondClubRespAction);
            }
            catch (Exception e)
            {
                ErrorDescription = e.Message;
            }
        }

        private void GetCommondClubRespAction(byte[] bytes)
        {
            var head = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref head);
            if (responseHeader.Code == 200)
            {
                var packet = new RpcRespone<GetClubLimitResp>();
                packet.Deserialize(ref bytes);
                var clubs = packet.Body.ClubInfoResultList;
                long maxClubPeople = 0;
                // An empty member cap leaves maxClubPeople at 0, and every club model then carries
                // 0 as ClubMaxPeople.
                if (!string.IsNullOrEmpty(packet.Body.ClubMemberMaxNumber))
                {
                    maxClubPeople = long.Parse(packet.Body.ClubMemberMaxNumber);
                }
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // A new collection is assigned instead of clearing the old one, so
                    // PlayModelList stays null until the first successful reply, and each reply
                    // raises a PlayModelList change before items are added.
                    PlayModelList = new ObservableCollection<ClubModel>();
                    int count = 1;
                    foreach(var club in clubs)
                    {
                        // Ranks follow response order, so the third club gets ClubRanke 3; the
                        // reply-level badge prefix builds every logo.
                        PlayModelList.Add(GetClubModelByWebModel(count, club, packet.Body.BadgeUrlPrefix, maxClubPeople));
                        count++;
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
        public bool CommontClubDisPlay
        {
            get { return _commontClubDisPlay; }
            set
            {
                _commontClubDisPlay = value;
                this.OnPropertyChanged(() => CommontClubDisPlay);
            }
        }
        public bool SearchClubDisplay
        {
            get { return _searchClubDisplay; }
            set
            {
                _searchClubDisplay = value;
                this.OnPropertyChanged(() => SearchClubDisplay);
            }
        }
        private void SearchClubInvoke()
        {
            try
            {
                // Switches the view to search results before the request goes out, so the previous
                // results stay visible until the reply arrives.
                SearchClubDisplay = true;
                CommontClubDisPlay = false;
                _iJoinServece.GetClubByNameArgs(SearchClubName, SortString, player.Uid, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, SearchClubRespAction);
            }
            catch (Exception e)
            {
                ErrorDescription = e.Message;
            }
        }
        /// <summary>
        /// Unlike PlayModelList, SearchModelList is reused and cleared in place, because its setter
        /// raises no change notification.
        /// </summary>
        private void SearchClubRespAction(byte[] bytes)
        {
            var head = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref head);
            if (responseHeader.Code == 200)
            {
                var packet = new RpcRespone<GetClubByNameResp>();
                packet.Deserialize(ref bytes);
                var clubs = packet.Body.ClubList;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    SearchModelList.Clear();
                    int count = 1;
                    foreach (var club in clubs)
                    {
                        // An empty prefix makes each club's own BadgeUrlPrefix build its logo, and
                        // no member cap is passed, so ClubMaxPeople is 0.
                        SearchModelList.Add(GetClubModelByWebModel(count, club, ""));
                        count++;
                    }
                });
            }
            else
            {
                // On failure the results are cleared first, so a stale list is not shown next to
                // the error.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    SearchModelList.Clear();
                });
                var respPacket = new RpcRespone<RpcError>();
                respPacket.Deserialize(ref bytes);
                ErrorDescription = respPacket.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Copies a service record into a ClubModel. ClubID, Integral and CountClubMembers are
        /// parsed only when non-empty, but ClubLevel is always parsed and must hold a decimal
        /// integer. Example: priFix "p" with Photo "a.png" gives the logo "p/a.png"; with priFix
        /// empty and BadgeUrlPrefix "q" the logo is "q/a.png".
        /// </summary>
        public ClubModel GetClubModelByWebModel(int clubRank, ClubInfoResult clubDetail, string priFix, long maxPeople = 0)
        {
            var clubModel = new ClubModel();
            clubModel.ClubRanke = clubRank;
            if (!string.IsNullOrEmpty(clubDetail.ClubID))
            {
                clubModel.ClubID = long.Parse(clubDetail.ClubID);
            }
            clubModel.ClubLevel = int.Parse(clubDetail.ClubLevel);
            clubModel.ClubName = clubDetail.ClubName;
            if (!string.IsNullOrEmpty(priFix))
                clubModel.ClubLogo = priFix + "/" + clubDetail.Photo;
            else
                clubModel.ClubLogo = clubDetail.BadgeUrlPrefix + "/" + clubDetail.Photo;
            clubModel.ClubDeclaration = clubDetail.Intro;
            clubModel.ClubChairman = clubDetail.UserName;
            if (!string.IsNullOrEmpty(clubDetail.Integral))
            {
                clubModel.ClubPoints = long.Parse(clubDetail.Integral);
            }
            clubModel.ClubMaxPeople = maxPeople;
            if (!string.IsNullOrEmpty(clubDetail.CountClubMembers))
            {
                clubModel.ClubPeople = long.Parse(clubDetail.CountClubMembers);
            }
            // An empty team count is written back into clubDetail as "0", so the caller's record
            // changes too.
            if (string.IsNullOrEmpty(clubDetail.CountClubTeam))
            {
                clubDetail.CountClubTeam = "0";
            }
            // A fixed suffix is appended to the team count exactly as received.
            clubModel.ClubMarines = clubDetail.CountClubTeam + "支";
            if (clubDetail.GameInfos != null)
            {
                foreach (GameInfoResult game in clubDetail.GameInfos)
                {
                    // Game names are joined with no separator, so games A and B give ClubGame
                    // "AB"; without GameInfos, ClubGame keeps whatever value ClubModel starts
                    // with.
                    clubModel.ClubGame += game.GameName;
                }
            }
            return clubModel;
        }

        private void ApplyJoinClubInvoke(ClubModel club)
        {
            // A null club sends nothing.
            if (club != null)
            {
                try
                {
                    _iJoinServece.ApplyClubArgs(player.Uid, club.ClubID, ex =>
                    {
                        InvokeExceptionAction(ex.Message);
                    }, ApplyJoinClubRespAction);
                }
                catch (Exception e)
                {
                    ErrorDescription = e.Message;
                }
            }

        }

        /// <summary>
        /// Success shows the confirmation box on the UI thread; failure writes the error message to
        /// ResDescription, not to ErrorDescription as the list replies do.
        /// </summary>
        private void ApplyJoinClubRespAction(byte[] bytes)
        {
            var head = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var responseHeader = new RespHeader();
            responseHeader.Deserialize(ref head);
            if (responseHeader.Code == 200)
            {
                var packet = new RpcRespone<ApplyClubResp>();
                packet.Deserialize(ref bytes);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    MetroMessageBox.Show("已发送申请，俱乐部会长将在24小时内回复你!", MetroMessageBoxButton.OK);
                });
            }
            else
            {
                var respPacket = new RpcRespone<RpcError>();
                respPacket.Deserialize(ref bytes);
                ResDescription = respPacket.Body.ErrorMsg;
            }
        }

        #endregion

    }
}
