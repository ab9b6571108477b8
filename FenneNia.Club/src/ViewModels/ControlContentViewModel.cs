/*
 * Fetches the player's club record and picks which child page to show in ContentView. The
 * constructor starts the first request; FindClubRespAction decodes the reply, fills
 * _playerClubmodel through GetClubInfoData on the UI thread, then calls GetViewContenet.
 * GetViewContenet either builds a join page, or first fetches level-privilege images through
 * GetClubRules and then shows the details page. Pushed messages arrive as raw byte buffers, and
 * each handler decodes a header before it reads the body. Messenger registrations last until
 * UnregisterMessage is called.
 */
using System;
using System.Linq;
using FenneNia.Club.Common;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain;
using FenneNia.Domain.Models;
using System.Windows;
namespace FenneNia.Club.ViewModels
{
    public class ControlContentViewModel : ClubViewModelBase
    {
        #region main
        /// <summary>
        /// Its Uid is the key for the club request, and it is handed to every child view model.
        /// </summary>
        private readonly PlayerModel _player;
        /// <summary>
        /// Starts empty, so a reply that sets no ClubName leads to the join page. It is edited in
        /// place on each load and replaced only on reply code 201.
        /// </summary>
        private ClubModel _playerClubmodel = new ClubModel();
        private ClubViewModelBase _contentView;
        /// <summary>
        /// Set on each GetClubFromWeb call and read later in the reply callback. Overlapping
        /// requests share this one flag.
        /// </summary>
        private bool _isRefresh;
        private IGetClubInfoService _getService;
        /// <summary>
        /// Created the first time privilege images arrive, then reused and refreshed so that it
        /// keeps its registrations.
        /// </summary>
        private ClubViewModel _clubInfoViewModel;
        public ControlContentViewModel(PlayerModel player)
        {
            _player = player;
            _getService = new GetClubInfoService();
            GetClubFromWeb(false);
            RegisterMessage();
        }
        /// <summary>
        /// The setter raises change notification so the bound view swaps pages.
        /// </summary>
        public ClubViewModelBase ContentView
        {
            get { return _contentView; }
            set
            {
                _contentView = value;
                OnPropertyChanged(() => ContentView);
            }
        }
        #endregion

        #region method
        /// <summary>
        /// Exceptions thrown while the request is being set up go to ErrorDescription. Failures
        /// reported later go through the error callback to InvokeExceptionAction.
        /// </summary>
        public void GetClubFromWeb(bool isRefresh)
        {
            try { 
            _isRefresh = isRefresh;
            // A refresh (true) updates the model only, and skips both the list reload and the page
            // switch that happen in FindClubRespAction.
            if (!_isRefresh)
            {
                Messenger.Default.Send<int>(0, "ReloadClubListMsg");
            }
            _getService.GetClubModelListArgs(_player.Uid,ex => {
                InvokeExceptionAction(ex.Message);
            }, FindClubRespAction);
            }
            catch(Exception e)
            {
                this.ErrorDescription = e.Message;
            }
        }

        /// <summary>
        /// Sends the member-list reload key before it checks for a club. For example, ClubID 42
        /// gives "Club42", the key ClubViewModel uses. With no club, the key uses whatever ClubID
        /// the model holds.
        /// </summary>
        public void GetViewContenet()
        {
            Messenger.Default.Send<string>(EnumChatGroupType.Club.ToString() + _playerClubmodel.ClubID, "ReloadMemberListMsg");
            // Each call builds a fresh JoinClubViewModel.
            if (string.IsNullOrEmpty(_playerClubmodel.ClubName))
                this.ContentView = new JoinClubViewModel(_player, this);
            else
            {
                // Images are fetched only once per model, and the details page is then shown from
                // the callback. If images exist but no ClubViewModel has been made yet,
                // ContentView is left unchanged.
                if (_playerClubmodel.ClubRulesImage == null || _playerClubmodel.ClubRulesImage.Count == 0)
                {
                    GetClubRules();
                }
                else if (_clubInfoViewModel != null)
                {
                    _clubInfoViewModel.RefreshDataView(_playerClubmodel,this);
                    this.ContentView = _clubInfoViewModel;
                }
            }
        }
        private void GetClubRules()
        {
            try
            {
                // The first lambda receives request exceptions. The second receives the raw reply
                // bytes.
                _getService.GetClubLevelPrivilegeImageArgs(ex => {
                    InvokeExceptionAction(ex.Message);
                }, GetClubLevelPrivilegeImageResultAction);
            }
            catch (Exception e)
            {
                this.ErrorDescription = e.Message;
            }
        }
        private void GetClubLevelPrivilegeImageResultAction(byte[] bytes)
        {
            // The header is read first, and its Code decides which body type the rest of the
            // buffer is deserialized as. Codes other than 200 and 500 are ignored.
            byte[] rheader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader resHear = new RespHeader();
            resHear.Deserialize(ref rheader);
            if (resHear.Code == 200)
            {
                RpcRespone<GetClubLevelRuleResq> response = new RpcRespone<GetClubLevelRuleResq>();
                response.Deserialize(ref bytes);
                var rulePrivilge = response.Body;
                // Storing the images on the model means later GetViewContenet calls go straight to
                // refreshing the details page.
                this._playerClubmodel.ClubRulesImage = rulePrivilge.GetClubPrivilegeImages;
                // Dispatcher.Invoke moves the page creation and ContentView change onto the UI
                // thread.
                Application.Current.Dispatcher.Invoke(() => {
                    if (this._clubInfoViewModel == null)
                        this._clubInfoViewModel = new ClubViewModel(this._player,this._playerClubmodel, this);
                    else 
                        this._clubInfoViewModel.RefreshDataView(this._playerClubmodel, this);
                    this.ContentView = _clubInfoViewModel;
                });
            }
            else if (resHear.Code == 500)
            {
                var rpmRespone = new RpcRespone<RpcError>();
                rpmRespone.Deserialize(ref bytes);
                // This error goes to ResDescription, while the push handlers write to
                // ErrorDescription.
                this.ResDescription = rpmRespone.Body.ErrorMsg;
            }

        }
        #endregion
        #region unregister
        /// <summary>
        /// The child is detached first. Messenger keeps the registrations, so without this call
        /// handlers keep firing after the panel is gone.
        /// </summary>
        public void UnregisterMessage()
        {
            if (_clubInfoViewModel != null)
            {
                _clubInfoViewModel.UnregisterMessage();
            }
            Messenger.Default.Unregister(this);
        }
        /// <summary>
        /// Each token delivers a raw server buffer that the matching handler decodes itself.
        /// </summary>
        private void RegisterMessage()
        {
            Messenger.Default.Register<byte[]>(this, "NotifyEditNoticeEventMsg", HandleNotifEditNoticeMsgAction);
            Messenger.Default.Register<byte[]>(this, "NotifyJoinClubMsg", HandleJoinClubNotifyMsgAction);
            Messenger.Default.Register<byte[]>(this, "NotifyInviteClubMsg",HandleInviteClubNotifyMsgAction);
        }
        private void HandleInviteClubNotifyMsgAction(byte[] bytes)
        {
            byte[] rheader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader resHear = new RespHeader();
            resHear.Deserialize(ref rheader);
            if (resHear.Code == 200)
            {
                var response = new RpcRespone<InviteClubMemberResp>();
                response.Deserialize(ref bytes);
                var inviteInfo = response.Body;
                // Stays 0 when the invite carries no ApplyId. Otherwise long.Parse runs inside the
                // dispatcher call and throws on non-numeric text. It travels as a long, the type
                // InviteResultAciton unboxes.
                long applyId = 0;
                Application.Current.Dispatcher.Invoke(() => {
                    if (!string.IsNullOrEmpty(inviteInfo.ApplyId))
                    {
                        applyId = long.Parse(inviteInfo.ApplyId);
                    }
                    // The applyId and InviteResultAciton travel with the request, so the player's
                    // answer in the message centre comes back to this class.
                    Messenger.Default.Send<SysMessageReq>(new SysMessageReq("俱乐部邀请", string.Format("{0}邀请您加入俱乐部：{1},请回复!", inviteInfo.formName, inviteInfo.ClubName),applyId, SysMessageType.ClubChat , InviteResultAciton), "SysMessageCenterMsg");

                });
            }
            else if (resHear.Code == 500)
            {
                var rpmRespone = new RpcRespone<RpcError>();
                rpmRespone.Deserialize(ref bytes);
                ErrorDescription = rpmRespone.Body.ErrorMsg;
            }
        }
        private void InviteResultAciton(FenneNia.Domain.SysMessageResp resp)
        {
            // Yes maps to status 1, and any other result maps to 2.
            var status = resp.Result == SysMessageResult.Yes ? 1 : 2;
            try
            {
                // OutParam is cast to long and sent with the status as the reply to the
                // invitation.
                _getService.ManageInviteClubArgs((long)resp.OutParam, status, ex => {
                    InvokeExceptionAction(ex.Message);
                }, HandleInviteClubNotifyRespAction);
            }
            catch (Exception e)
            {
                ErrorDescription = e.Message;
            }
        }

        /// <summary>
        /// After an accepted reply, reloads the club as a non-refresh, so the page is rebuilt for
        /// the new membership.
        /// </summary>
        private void HandleInviteClubNotifyRespAction(byte[] bytes)
        {
            byte[] rheader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader resHear = new RespHeader();
            resHear.Deserialize(ref rheader);
            if (resHear.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {                 
                    GetClubFromWeb(false);
                });
            }
            else if (resHear.Code == 500)
            {
                var rpmRespone = new RpcRespone<RpcError>();
                rpmRespone.Deserialize(ref bytes);
                this.ResDescription = rpmRespone.Body.ErrorMsg;
            }
        }
        private void HandleJoinClubNotifyMsgAction(byte[] bytes)
        {
            byte[] rheader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader resHear = new RespHeader();
            resHear.Deserialize(ref rheader);
            if (resHear.Code == 200)
            {
                var response = new RpcRespone<NotifyJoinClubResp>();
                response.Deserialize(ref bytes);
                var applay = response.Body;
                // Only the exact string "1" counts as agreed. Any other value, including empty,
                // produces the rejection wording.
                var statusName = applay.Status == "1" ? "同意" : "拒绝";
                Application.Current.Dispatcher.Invoke(() => {
                    if (applay.Status == "1")
                    {
                        // Only an approval reloads the club. The notification is sent in both
                        // cases.
                        GetClubFromWeb(false);
                    }
                    Messenger.Default.Send<SysMessageReq>(new SysMessageReq("俱乐部申请结果", string.Format("您加入俱乐部：{0}的申请,已被{1},请确认!", applay.ClubName, statusName)), "SysMessageCenterMsg");
                });
            }
            else if (resHear.Code == 500)
            {
                var rpmRespone = new RpcRespone<RpcError>();
                rpmRespone.Deserialize(ref bytes);
                ErrorDescription = rpmRespone.Body.ErrorMsg;
            }
        }
        /// <summary>
        /// Adds one pushed notice to the list that GetClubInfoData built, so the list must already
        /// exist.
        /// </summary>
        private void HandleNotifEditNoticeMsgAction(byte[] bytes)
        {
            byte[] rheader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader resHear = new RespHeader();
            resHear.Deserialize(ref rheader);
            if (resHear.Code == 200)
            {
                var response = new RpcRespone<NotifyEditNoticeResp>();
                response.Deserialize(ref bytes);
                var addNotice = response.Body;
                Application.Current.Dispatcher.Invoke(() => {
                    Notice notice = new Notice();
                    if (!string.IsNullOrEmpty(addNotice.CreateDate)) 
                    {
                        // Convert.ToDateTime parses with the current culture and throws on
                        // unparsable text. An empty date leaves NoticeDateTime unset.
                        notice.NoticeDateTime = Convert.ToDateTime(addNotice.CreateDate).ToString("yyyy年MM月dd日HH:mm:ss");
                    }
                    notice.NoticeDetail = addNotice.Notice;
                    // Inserting at index 0 puts the newest notice at the top.
                    this._playerClubmodel.NoticeList.Insert(0, notice);
                });
            }
            else if (resHear.Code == 500)
            {
                var rpmRespone = new RpcRespone<RpcError>();
                rpmRespone.Deserialize(ref bytes);
                ErrorDescription = rpmRespone.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Handles the reply to GetClubModelListArgs. Code 200 yields a GetClubResp. Every other
        /// code, including 201, is decoded as an RpcError.
        /// </summary>
        private void FindClubRespAction(byte[] bytes)
        {
            byte[] rheader = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader resHear = new RespHeader();
            resHear.Deserialize(ref rheader);
            GetClubResp body = null;
            if (resHear.Code == 200)
            {
                var respone = new RpcRespone<GetClubResp>();
                respone.Deserialize(ref bytes);
                body = respone.Body;
            }
            else
            {
                var respone = new RpcRespone<FenneNia.Domain.Entity.RpcError>();
                respone.Deserialize(ref bytes);
                ErrorDescription = respone.Body.ErrorMsg;
            }
            // Runs on the UI thread because GetClubInfoData and GetViewContenet change bound
            // collections and ContentView.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (resHear.Code == 200)
                {
                    GetClubInfoData(body);
                }
                // Resetting the model clears ClubName, so a non-refresh call then shows the join
                // page. Other error codes keep the previous model.
                if (resHear.Code == 201)
                {
                    //错误返回清空数据
                    this._playerClubmodel = new ClubModel();
                }
                if (!_isRefresh)
                    GetViewContenet();
            });
        }
        /// <summary>
        /// Writes into the existing model instead of creating a new one, so any numeric field whose
        /// string is empty keeps its previous value.
        /// </summary>
        private void GetClubInfoData(FenneNia.Domain.Entity.Club.GetClubResp clubModelFromWeb)
        {
            if (!string.IsNullOrEmpty(clubModelFromWeb.ClubID))
            {
                _playerClubmodel.ClubID = long.Parse(clubModelFromWeb.ClubID);
            }
            // Takes the first role whose name does not contain "team". The search is
            // case-sensitive, and with no match the role fields are left as they were.
            var role = clubModelFromWeb.Roles.Where(r => !r.RoleName.Contains("team")).FirstOrDefault();
            if (role != null)
            {
                _playerClubmodel.RoleId = ClubRoleChange.GetRoleId(role.RoleName);
                _playerClubmodel.Description = role.Description;
                _playerClubmodel.WebRoleId = role.RoleId;
            }
            if (!string.IsNullOrEmpty(clubModelFromWeb.MemberID))
            {
                _playerClubmodel.MemberID = int.Parse(clubModelFromWeb.MemberID); 
            }
            int clubLevel;
            if (!string.IsNullOrEmpty(clubModelFromWeb.ClubLevel))
            {
                clubLevel = int.Parse(clubModelFromWeb.ClubLevel);
                _playerClubmodel.ClubLevel = clubLevel;
            }
            if (!string.IsNullOrEmpty(clubModelFromWeb.NextClubLevel))
            {
                _playerClubmodel.NextClubLevel = int.Parse(clubModelFromWeb.NextClubLevel);
            }
            if (!string.IsNullOrEmpty(clubModelFromWeb.NextClubLevelExg))
            {
                _playerClubmodel.NextClubLevelExg = int.Parse(clubModelFromWeb.NextClubLevelExg);
            }
            _playerClubmodel.ClubName = clubModelFromWeb.ClubName;
            // Joined with a slash, for example prefix "badges" and photo "a.png" give
            // "badges/a.png". This happens even when either part is empty.
            _playerClubmodel.ClubLogo = clubModelFromWeb.BadgeUrlPrefix + "/" + clubModelFromWeb.Photo;
            if (!string.IsNullOrEmpty(clubModelFromWeb.LevelExperience))
            {
                _playerClubmodel.ClubExperience = long.Parse(clubModelFromWeb.LevelExperience);
            }

            // The list is rebuilt on every load: the announcement comes first, followed by log
            // entries in server order.
            _playerClubmodel.NoticeList = new System.Collections.ObjectModel.ObservableCollection<Notice>();
            Notice notice = new Notice();
            if (!string.IsNullOrEmpty(clubModelFromWeb.Date))
            {
                notice.NoticeDateTime = Convert.ToDateTime(clubModelFromWeb.Date).ToString("yyyy年MM月dd日HH:mm:ss");
            }
            notice.NoticeDetail = clubModelFromWeb.Announcement;
            this._playerClubmodel.NoticeList.Add(notice);
            if (clubModelFromWeb.LogList != null)
            {
                Notice logNotice;
                foreach (var log in clubModelFromWeb.LogList)
                {
                    logNotice = new Notice();
                    // A log entry missing either its date or its content is skipped entirely.
                    if (!string.IsNullOrEmpty(log.Date) && !string.IsNullOrEmpty(log.Content))
                    {
                        logNotice.NoticeDateTime = Convert.ToDateTime(log.Date).ToString("yyyy年MM月dd日HH:mm:ss");
                        logNotice.NoticeDetail = log.Content;
                        this._playerClubmodel.NoticeList.Add(logNotice);
                    }
                }
            }
        }
        #endregion
    }
}
