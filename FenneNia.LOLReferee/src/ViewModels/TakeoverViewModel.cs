/*
 * Drives the referee's takeover screen for one match order, reading match, referee and team data
 * from RefereeData and turning server packets into chat lines. On construction it registers for
 * chat and gift packets through Messenger, fills both team lists on the UI thread, and then builds
 * the summary message from those lists. Incoming chat, gift notices and the referee's own sent
 * messages all become MessageModel entries posted under "AddMsgToView". Commands send requests
 * through the takeover and setting services, and each reply callback checks a response header
 * before it reads either a body or an RpcError. A successful completion clears the lists, counts
 * the order and hands control back to the "裁判" workspace.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.LOL;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.CommonModels;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.LOLReferee.Common;
using FenneNia.LOLReferee.Models;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;

namespace FenneNia.LOLReferee.ViewModels
{
    /// <summary>
    /// 接管视图模型
    /// </summary>
    public class TakeoverViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// Each request on these services takes an error callback, which here only logs, and a
        /// reply callback that receives the raw response bytes handled by the *Resp methods below.
        /// </summary>
        private readonly ISettingService _settingService;
        private readonly ITakeoverService _takeoverService;
        private string _sentContent;

        public TakeoverViewModel()
        {
            _settingService = new SettingService();
            _takeoverService = new TakeoverService();
            CompletedCmd = new RelayCommand(CompletedInvoke);
            GetWebUrlCmd = new RelayCommand(GetWebUrlInvoke);
            SendMessageCmd = new RelayCommand(SendMessageInvoke);
            CopytoCmd = new RelayCommand(CopytoInvoke);

            InitTeamDataCmd = new RelayCommand(InitTeamDataInvoke);

            // Chat is registered before the team lists are filled, and gifts after them, because
            // gift handling looks the giver up in those lists to decide which team's gold to
            // change.
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);

            // Executing the command runs InitTeamDataInvoke through Dispatcher.Invoke, which
            // blocks until done, so the lists and summary message are ready when the constructor
            // returns.
            InitTeamDataCmd.Execute(null);

            Messenger.Default.Register<byte[]>(this, "RewardGiftMsg", GetRewardGiftMessageInvoke);
        }

        #region 属性

        public ICommand CompletedCmd { get; set; }
        public ICommand GetWebUrlCmd { get; set; }
        public ICommand SendMessageCmd { get; set; }
        public ICommand CopytoCmd { get; set; }
        public ICommand InitTeamDataCmd { get; set; }

        /// <summary>
        /// Gift notices are the only thing that changes these totals, and they copy
        /// OneselfCountGold from the packet instead of adding to the old value.
        /// </summary>
        private int _teamMoney1;
        /// <summary>
        /// 队伍1金额
        /// </summary>
        public int TeamMoney1
        {
            get { return _teamMoney1; }
            set { SetProperty(ref _teamMoney1, value); }
        }
        private int _teamMoney2;
        /// <summary>
        /// 队伍2金额
        /// </summary>
        public int TeamMoney2
        {
            get { return _teamMoney2; }
            set { SetProperty(ref _teamMoney2, value); }
        }

        /// <summary>
        /// 工作区名称
        /// </summary>
        public string Name
        {
            get { return "接管"; }
        }
        /// <summary>
        /// 裁判玩家
        /// </summary>
        public PlayerModel Referee
        {
            // Referee, GameId and AreaName read RefereeData on every access and raise no change
            // notification, so the view shows new values only when it reads them again.
            get { return RefereeData.Player; }
        }
        /// <summary>
        /// 游戏Id
        /// </summary>
        public string GameId
        {
            get { return RefereeData.LolGameId; }
        }
        /// <summary>
        /// 游戏区名称
        /// </summary>
        public string AreaName
        {
            get { return RefereeData.AreaName; }
        }

        private string _webUrl;
        /// <summary>
        /// WebUrl
        /// </summary>
        public string WebUrl
        {
            get { return _webUrl; }
            set { SetProperty(ref _webUrl, value); }
        }

        private string _msgContent = string.Empty;
        /// <summary>
        /// 消息内容
        /// </summary>
        public string MsgContent
        {
            get { return _msgContent; }
            set { SetProperty(ref _msgContent, value); }
        }

        private MessageModel _initMessage;
        /// <summary>
        /// 初始化消息
        /// </summary>
        public MessageModel InitMessage
        {
            // Created on first read so it is never null; in this class InitTeamMsg fills this same
            // instance in place, and it is never posted through MessageManager.
            get { return _initMessage ?? (_initMessage = new MessageModel()); }
            set { SetProperty(ref _initMessage, value); }
        }

        private UserBasicInfo _selectedPlayer;
        /// <summary>
        /// 选择用户
        /// </summary>
        public UserBasicInfo SelectedPlayer
        {
            // Returns an empty UserBasicInfo until a player is selected, so this getter never
            // yields null.
            get { return _selectedPlayer ?? (_selectedPlayer = new UserBasicInfo()); }
            set { SetProperty(ref _selectedPlayer, value); }
        }

        private PairModel _teamType;
        /// <summary>
        /// 消息类型（动态）
        /// </summary>
        public PairModel TeamType
        {
            // Defaults to the third entry, Id 2 "所有人", so a message goes to everyone unless a team
            // is chosen.
            get { return _teamType ?? (_teamType = TeamsTypeList[2]); }
            set { SetProperty(ref _teamType, value); }
        }

        private List<PairModel> _teamsTypeList;
        /// <summary>
        /// 队伍所有人
        /// </summary>
        public List<PairModel> TeamsTypeList
        {
            get
            {
                if (_teamsTypeList == null)
                {
                    // SendMessageReq receives the Id of the chosen entry: 队伍1 sends 1, 队伍2 sends 0
                    // and 所有人 sends 2, so list position and Id differ.
                    _teamsTypeList = new List<PairModel>
                    {
                        new PairModel
                        {
                            Id = 1,
                            Value = "队伍1"
                        },
                        new PairModel
                        {
                            Id = 0,
                            Value = "队伍2"
                        },
                        new PairModel
                        {
                            Id = 2,
                            Value = "所有人"
                        }
                    };
                }
                return _teamsTypeList;
            }
        }

        private ObservableCollection<UserBasicInfo> _team1Members;
        /// <summary>
        /// 队伍1更多信息
        /// </summary>
        public ObservableCollection<UserBasicInfo> Team1Members
        {
            // Team1Members holds BlueSideUsers and Team2Members holds RedSideUsers; in this class
            // both are changed only inside Dispatcher.Invoke, because the view is bound to them.
            get { return _team1Members ?? (_team1Members = new ObservableCollection<UserBasicInfo>()); }
        }

        private ObservableCollection<UserBasicInfo> _team2Members;
        /// <summary>
        /// 队伍2更多信息
        /// </summary>
        public ObservableCollection<UserBasicInfo> Team2Members
        {
            get { return _team2Members ?? (_team2Members = new ObservableCollection<UserBasicInfo>()); }
        }

        #endregion

        #region 方法

        #region 工作区方法
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void ClearUp()
        {
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            // Invoke blocks until the UI thread has cleared both lists; gift notices that arrive
            // afterwards find no giver and so change no gold.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Team1Members.Clear();
                Team2Members.Clear();
            });
        }
        #endregion

        #region 接收消息
        /// <summary>
        /// 打赏礼物消息通知处理
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRewardGiftMessageInvoke(byte[] bytes)
        {
            // Reads a 4-byte prefix from the packet, then reads Header.Length bytes of it starting
            // at prefix length minus Header.Length and deserializes them as the response header;
            // every reply handler below begins the same way.
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4);
            var hth = Header.Length;
            var writeOffset = headBytes.Length - hth;
            var validHeadBuffer = BytesReader.ReadBuffer(ref headBytes, writeOffset, hth);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref validHeadBuffer);

            // A RewardMsgReq body is read only on a success code; any other code makes the rest of
            // the packet be read as an RpcError and logged.
            if (respHeader.Code == ErrorCode.SUCCESS)
            {
                var packet = new RpcRespone<RewardMsgReq>();
                packet.Deserialize(ref bytes);

                if (packet.Body == null) return;

                // The handler acts only on Type 0 notices whose Uid matches the referee's own Uid,
                // and drops others without a message.
                if (packet.Body.Type == 0)
                {
                    if (packet.Body.Uid == Referee.Uid)
                    {
                        var userEntity = Team1Members.FirstOrDefault(m => m.UserId == packet.Body.OperationUid);
                        var oppnentEntity = Team2Members.FirstOrDefault(m => m.UserId == packet.Body.OperationUid);

                        // The giver's OperationUid decides which total changes. Found only in team
                        // 2, it sets TeamMoney2; found only in team 1, it sets TeamMoney1. If the
                        // id is in both lists or in neither, no total changes, but the notice is
                        // still posted. For example, a giver in Team1Members with OneselfCountGold
                        // 500 sets TeamMoney1 to 500.
                        if (userEntity == null && oppnentEntity != null)
                        {
                            TeamMoney2 = packet.Body.OneselfCountGold;
                        }
                        else if (userEntity != null && oppnentEntity == null)
                        {
                            TeamMoney1 = packet.Body.OneselfCountGold;
                        }

                        // Joins the parts as giver, 打赏了, receiver, a comma, gift name, * and
                        // count; giver A, receiver B, gift G and number 3 give "A打赏了B,G*3".
                        var content = packet.Body.OperationName + "打赏了" + packet.Body.UserName + "," + packet.Body.GiftName + "*" + packet.Body.GiftNumber;
                        var giftMsg = new MessageModel
                        {
                            RoleName = "系统",
                            From = " ",
                            Content = content,
                            TextColor = Colors.Red
                        };
                        MessageManager.SendMessage("AddMsgToView", giftMsg);
                    }
                }
            }
            else
            {
                var err = new RpcRespone<RpcError>();
                err.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Reward Gift Message Error. {0}", err.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 初始化比赛组队数据
        /// </summary>
        private void InitTeamDataInvoke()
        {
            // Avatars are set on the very entities held in RefereeData before they are added, so
            // the lists share those objects with RefereeData. A null side is skipped and leaves
            // its list empty.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (RefereeData.BlueSideUsers != null)
                {
                    foreach (var u in RefereeData.BlueSideUsers)
                    {
                        u.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(u.AvatarId);
                        Team1Members.Add(u);
                    }
                }

                if (RefereeData.RedSideUsers != null)
                {
                    foreach (var u in RefereeData.RedSideUsers)
                    {
                        u.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(u.AvatarId);
                        Team2Members.Add(u);
                    }
                }

                // Runs after both loops and inside the same UI-thread call, so the summary
                // includes every member added above.
                InitTeamMsg();
            });
        }

        /// <summary>
        /// 队伍信息通知
        /// </summary>
        private void InitTeamMsg()
        {
            // Without match models no summary is written, and InitMessage keeps whatever it
            // already holds.
            if (RefereeData.MatchModels == null)
            {
                return;
            }

            InitMessage.RoleName = "系统";
            InitMessage.From = string.Empty;
            InitMessage.TextColor = Colors.Red;
            // Picks the match model whose Sort equals MatchModelId; if none matches, role, sender
            // and colour are still set, but Content is left as it was.
            var matchModel = RefereeData.MatchModels.Find(o => o.Sort == RefereeData.MatchModelId);
            if (matchModel != null)
            {
                // Each member appears through its ToString, separated by full-width commas, and
                // the backing fields are read directly rather than through the properties.
                InitMessage.Content = string.Format("接管成功：游戏大区：{0}，匹配模式：{1}，押注金额：{2}，队伍1（{3}），队伍2（{4}）",
                   this.AreaName, matchModel.ModelName, matchModel.BetGold, string.Join("，", _team1Members), string.Join("，", _team2Members));
            }
        }

        /// <summary>
        /// 接收聊天消息
        /// </summary>
        /// <param name="bytes"></param>
        private void RecvChatMsgAction(byte[] bytes)
        {
            // Chat packets are deserialized straight away with no header check, unlike the reply
            // handlers; a missing body ends handling with nothing posted.
            var packet = new RpcRespone<RecvMessage>();
            packet.Deserialize(ref bytes);

            if (packet.Body == null) return;

            var recvMsg = packet.Body;
            var msg = ToRefereeMessage(recvMsg);
            MessageManager.SendMessage("AddMsgToView", msg);
        }
        #endregion

        /// <summary>
        /// 完成接管
        /// </summary>
        private void CompletedInvoke()
        {
            // Completes the current order for the current match result. A failure is only logged,
            // and a success is handled in TakeoverOrderCompletedResp.
            _takeoverService.TakeoverCompletedReq(RefereeData.CurrOrderId, RefereeData.MatchResultId, ex =>
            {
                OnExceptionAction(ex.Message);
            }, TakeoverOrderCompletedResp);
        }

        /// <summary>
        /// 获取WebUrl
        /// </summary>
        private void GetWebUrlInvoke()
        {
            // A URL already cached in RefereeData is reused without a request. Only a successful
            // GetSettingResp fills that cache, so after a failure the next call asks the server
            // again.
            if (!string.IsNullOrEmpty(RefereeData.WebUrl))
            {
                WebUrl = RefereeData.WebUrl;
                return;
            }
            _settingService.GetRefereeConfigReq(ex =>
            {
                OnExceptionAction(ex.Message);
            }, GetSettingResp);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        private void SendMessageInvoke()
        {
            // Empty text is never sent, and TeamType.Id picks the recipients as mapped in
            // TeamsTypeList.
            if (string.IsNullOrEmpty(MsgContent))
            {
                return;
            }
            var content = MsgContent;
            _takeoverService.SendMessageReq(RefereeData.MatchResultId, TeamType.Id, content, ex =>
            {
                OnExceptionAction(ex.Message);
            }, bytes =>
            {
                _sentContent = content;
                SendMessageResp(bytes);
            });
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="bytes"></param>
        private void SendMessageResp(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4);
            var htl = Header.Length;
            var writeOffset = headBytes.Length - htl;
            var validHeadBuffer = BytesReader.ReadBuffer(ref headBytes, writeOffset, htl);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref validHeadBuffer);

            if (respHeader.Code == ErrorCode.SUCCESS)
            {
                // The echoed text is the text taken when the request was sent. The box is cleared
                // only on success and only if it still holds that text, so after a failure the
                // typed text stays for another try.
                var msg = new MessageModel
                {
                    RoleName = "裁判",
                    From = RefereeData.Player.UserName,
                    Content = _sentContent,
                    TextColor = Colors.DarkOrange
                };
                if (MsgContent == _sentContent)
                {
                    MsgContent = string.Empty;
                }
                MessageManager.SendMessage("AddMsgToView", msg);
            }
            else
            {
                var err = new RpcRespone<RpcError>();
                err.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Referee send message Failed. {0}", err.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="bytes"></param>
        private void GetSettingResp(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4);
            var htl = Header.Length;
            var writeOffset = headBytes.Length - htl;
            var validHeadBuffer = BytesReader.ReadBuffer(ref headBytes, writeOffset, htl);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref validHeadBuffer);

            if (respHeader.Code == ErrorCode.SUCCESS)
            {
                var resp = new RpcRespone<GetRefereeSettingResp>();
                resp.Deserialize(ref bytes);
                // Stores the URL both for the view and in RefereeData, so later GetWebUrlInvoke
                // calls skip the request.
                WebUrl = resp.Body.Url;
                RefereeData.WebUrl = WebUrl;
            }
            else
            {
                // On failure the shown URL is cleared, but RefereeData.WebUrl is left unchanged.
                WebUrl = string.Empty;
                var err = new RpcRespone<RpcError>();
                err.Deserialize(ref bytes);
                Loger.ErrorFormat("Get URL Failed. {0}", err.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 完成接管信息通知
        /// </summary>
        /// <param name="bytes"></param>
        private void TakeoverOrderCompletedResp(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4);
            var htl = Header.Length;
            var writeOffset = headBytes.Length - htl;
            var validHeadBuffer = BytesReader.ReadBuffer(ref headBytes, writeOffset, htl);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref validHeadBuffer);

            if (respHeader.Code == ErrorCode.SUCCESS)
            {
                // Clears the team lists first. Then, only if the referee workspace is a
                // RefereeViewModel, it adds one to the referee's history count and starts the next
                // order through StartOrderCmd. Finally it switches the view to "裁判" even when the
                // lookup did not yield a RefereeViewModel.
                Release();
                var workSpace = WorkSpaceManager.GetByKey("裁判");
                var refereeViewModel = workSpace as RefereeViewModel;
                if (refereeViewModel != null)
                {
                    refereeViewModel.HistoryCount += 1;
                    refereeViewModel.StartOrderCmd.Execute(null);
                }
                MessageManager.SendMessage("ChangeWorkSpace", "裁判");
            }
            else
            {
                var err = new RpcRespone<RpcError>();
                err.Deserialize(ref bytes);
                Loger.ErrorFormat("(LOLReferee)Implementation Complete Order Failed. {0}", err.Body.ErrorMsg);
            }
        }

        private void CopytoInvoke()
        {
            try
            {
                if (SelectedPlayer != null)
                {
                    // Any exception from the clipboard call is caught and ignored, so a failed
                    // copy gives no notice.
                    System.Windows.Clipboard.SetText(SelectedPlayer.GameNickName);
                }
            }
            catch (Exception) { }
        }

        #endregion

        /// <summary>
        /// 捕获异常执行的动作
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Service errors are only written to the log; nothing is shown in the view.
            Loger.Error(message);
        }

        /// <summary>
        /// 转为裁判消息模型
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private MessageModel ToRefereeMessage(RecvMessage msg)
        {
            var refMsg = new MessageModel();
            // Only MsgType 0 and 8 are mapped; any other type returns a MessageModel with all
            // default values.
            if (msg.MsgType == 0 || msg.MsgType == 8)
            {
                refMsg.RoleName = "系统";
                refMsg.From = string.Empty;
                refMsg.Content = msg.Text;
                refMsg.TextColor = Colors.Red;

                // Starts as a red 系统 line, then relabels it by sender: a blue-side UserId gives
                // 队伍1 in CornflowerBlue, and a red-side one gives 队伍2 in Yellow. The red check
                // runs second, so an id found on both sides ends up as 队伍2.
                if (RefereeData.BlueSideUsers != null)
                {
                    var user1 = RefereeData.BlueSideUsers.FirstOrDefault(o => o.UserId == msg.From);
                    if (user1 != null)
                    {
                        refMsg.RoleName = "队伍1";
                        refMsg.From = user1.UserName;
                        refMsg.TextColor = Colors.CornflowerBlue;
                    }
                }

                if (RefereeData.RedSideUsers != null)
                {
                    var user2 = RefereeData.RedSideUsers.FirstOrDefault(o => o.UserId == msg.From);
                    if (user2 != null)
                    {
                        refMsg.RoleName = "队伍2";
                        refMsg.From = user2.UserName;
                        refMsg.TextColor = Colors.Yellow;
                    }
                }
            }
            return refMsg;
        }
    }
}
