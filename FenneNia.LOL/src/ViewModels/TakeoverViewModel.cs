/*
 * Drives a referee's match-takeover screen: it keeps a chat log in a FlowDocument, sends team
 * chat, sends gift tips, loads the gift catalogue, and keeps a gold total for each team. Server
 * notices arrive as byte arrays through MessageManager and Messenger subscriptions. Most handlers
 * first check the response header code and then deserialize either the typed body or an RpcError
 * into ResDescription or the log. Every change to the log and to the team lists is done through
 * the WPF dispatcher. GamePlayer and EnemyGamePlayer are shared by several handlers: the
 * referee-assignment notice fills them, and tip notices, chat coloring and team lookup read them
 * to decide team 1 versus team 2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Entity.LOL;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.UI.Controls;
using FenneNia.Domain.Entity.IM;

namespace FenneNia.LOL.ViewModels
{
    /// <summary>
    /// Inherits GamePlayer, EnemyGamePlayer, UserInfo, ResDescription and the property-change
    /// helpers from LoLViewModelBase. The handlers here read the team lists and write
    /// ResDescription.
    /// </summary>
    public class TakeoverViewModel : LoLViewModelBase
    {
        #region Field
        private string _prestige;
        private int _giftNumber;
        private string _currentPhoto;
        private string _currentGiftName;
        private int _currentGiftId;
        private int _teamMoney1;
        private int _teamMoney2;

        private List<int> _numberCollection;
        private ObservableCollection<GiftConfigViewModel> _giftConfigCollection;
        /// <summary>
        /// The currently selected gift model.
        /// </summary>
        public GiftConfigViewModel _currentGiftModel;
        /// <summary>
        /// Team lookup result saved by SendMessageInvoke and read again by SendMessageResp, so the
        /// echoed line uses the team that was found when the message was sent.
        /// </summary>
        private Tuple<int, string, Color> _teamTuple;
        /// <summary>
        /// Text saved by SendMessageInvoke and echoed by SendMessageResp.
        /// </summary>
        private string _sentContent;
        #endregion
        #region Property
        /// <summary>
        /// Created in the constructor before any request is made. GetRewardGiftConfig and
        /// RewardOneGift test it for null.
        /// </summary>
        public ITakeoverService _takeoverService;
        /// <summary>
        /// 打赏数量命令
        /// </summary>
        public ICommand RefreshGiftNumCmd { get; set; }

        /// <summary>
        /// 打赏命令
        /// </summary>
        public ICommand RewardGiftCmd { get; set; }

        /// <summary>
        /// 打赏一次命令
        /// </summary>
        public ICommand RewardOneGiftCmd { get; set; }

        /// <summary>
        /// Tip quantities offered to the user, rebuilt from the gift configuration response.
        /// </summary>
        public List<int> NumberCollection
        {
            get { return _numberCollection; }
            set
            {
                _numberCollection = value;
                OnPropertyChanged("NumberCollection");
            }
        }

        /// <summary>
        /// Replaced as a whole instead of changed item by item, so bindings get a single
        /// notification per configuration load.
        /// </summary>
        public ObservableCollection<GiftConfigViewModel> GiftConfigCollection
        {
            get { return _giftConfigCollection; }
            set
            {
                _giftConfigCollection = value;
                OnPropertyChanged("GiftConfigCollection");
            }
        }

        /// <summary>
        /// 队伍1金币
        /// </summary>
        public int TeamMoney1
        {
            get { return _teamMoney1; }
            set
            {
                _teamMoney1 = value;
                OnPropertyChanged("TeamMoney1");
            }
        }

        /// <summary>
        /// 队伍2金币
        /// </summary>
        public int TeamMoney2
        {
            get { return _teamMoney2; }
            set
            {
                _teamMoney2 = value;
                OnPropertyChanged("TeamMoney2");
            }
        }

        /// <summary>
        /// 裁判信息
        /// </summary>
        private RefereeInfo _myRefereeResultInfo;
        /// <summary>
        /// The reference check skips notification when the same instance is assigned again.
        /// ToTeamMessage reads this to recognise the referee's chat lines.
        /// </summary>
        public RefereeInfo RefereeResultInfo
        {
            get { return _myRefereeResultInfo; }
            set
            {
                if (_myRefereeResultInfo == value) return;
                _myRefereeResultInfo = value;
                this.OnPropertyChanged(() => RefereeResultInfo);
            }
        }

        /// <summary>
        /// 发送聊天消息
        /// </summary>
        public ICommand SendMessageCmd { get; set; }

        /// <summary>
        /// 聊天内容
        /// </summary>
        private string _msgContent;
        public string MsgContent
        {
            get { return _msgContent; }
            set { SetProperty(ref _msgContent, value, "MsgContent"); }
        }

        private FlowDocument _myFlowDocument;
        /// <summary>
        /// Chat and system log. Blocks are appended in place, so every appender raises
        /// OnPropertyChanged by hand to make bindings refresh.
        /// </summary>
        public FlowDocument FlowDocument
        {
            get { return _myFlowDocument; }
            set
            {
                if (Equals(_myFlowDocument, value)) return;
                _myFlowDocument = value;
                this.OnPropertyChanged(() => FlowDocument);
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// The service and FlowDocument are created before any subscription or request, because
        /// GetRewardGiftConfig needs the service and the notice handlers append to the document.
        /// </summary>
        public TakeoverViewModel()
        {
            _takeoverService = new TakeoverService();
            FlowDocument = new FlowDocument();
            MessageManager.HandleMessage<byte[]>("NotifyRefereeReceiveSuccessMsg", NotifyRefereeReceiveSuccessCallback);
            MessageManager.HandleMessage<byte[]>("NotifyRoomCreatedMsg", NotifyRoomCreatedMsgAction);
            MessageManager.HandleMessage<byte[]>("NotifyRefereeCompleteTaskMsg", NotifyRefereeCompleteTaskMsgAction);
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);
            SendMessageCmd = new RelayCommand(SendMessageInvoke);
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);
            RewardGiftCmd = new RelayCommand<GiftConfigViewModel>(RewardGift);
            RewardOneGiftCmd = new RelayCommand<GiftConfigViewModel>(RewardOneGift);
            RefreshGiftNumCmd = new RelayCommand<GiftConfigViewModel>(RefreshGiftInvoke);
            // Starts the asynchronous gift configuration load. GiftConfigCollection stays null
            // until GetRewardGiftConfigResp runs.
            GetRewardGiftConfig();
            Messenger.Default.Register<byte[]>(this, "RewardGiftMsg", GetRewardGiftMessageInvoke);
        }

        /// <summary>
        /// Clears the chat state whenever the "TakeoverView" name is broadcast on "LolOpenView".
        /// NotifyRefereeReceiveSuccessCallback sends that same message when a referee takes over.
        /// </summary>
        private void OpenViewCallback(string viewName)
        {
            if (viewName.Equals("TakeoverView"))
            {
                Init();
            }
        }

        /// <summary>
        /// Empties the chat log and the input box so a new takeover starts with a blank chat.
        /// </summary>
        private void Init()
        {
            if (FlowDocument != null)
            {
                FlowDocument.Blocks.Clear();
            }
            MsgContent = "";
        }

        /// <summary>
        /// Fills the team lists with fixed user ids. These entries stay until ToAreaList clears and
        /// refills the lists.
        /// </summary>
        private void InitDataTemp()
        {
            GamePlayer.Add(new QueueModel { UserId = 205 });
            GamePlayer.Add(new QueueModel { UserId = 206 });
            EnemyGamePlayer.Add(new QueueModel { UserId = 33 });
            EnemyGamePlayer.Add(new QueueModel { UserId = 204 });
        }

        /// <summary>
        /// 打赏的消息通知
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRewardGiftMessageInvoke(byte[] bytes)
        {
            // Splits off the response header first so its Code decides whether the rest is a tip
            // body or an RpcError.
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);
            if (respHeader.Code == 200)
            {
                RpcRespone<RewardMsgReq> packet = new RpcRespone<RewardMsgReq>();
                packet.Deserialize(ref bytes);
                if (packet.Body == null) return;
                // Handles only Type 0 notices about tips made by other users. The local user's own
                // tips do not show up here.
                if (packet.Body.Type == 0 && packet.Body.Uid != UserInfo.Uid)
                {
                    var userModel1 = GamePlayer.FirstOrDefault(m => m.UserId == packet.Body.OperationUid);
                    var userModel2 =
                        EnemyGamePlayer.FirstOrDefault(m => m.UserId == packet.Body.OperationUid);
                    // The tipper's id is searched in both teams. A team total is replaced with
                    // OneselfCountGold only when the id is in exactly one team. For example, if
                    // the id is found only in EnemyGamePlayer, then TeamMoney2 takes the value. If
                    // the id is in both teams or in neither, neither total changes.
                    if (userModel1 == null && userModel2 != null)
                    {
                        TeamMoney2 = packet.Body.OneselfCountGold;
                    }
                    else if (userModel1 != null && userModel2 == null)
                    {
                        TeamMoney1 = packet.Body.OneselfCountGold;
                    }

                    // Builds the system line from the tipper, the receiver, the gift and the
                    // count. For example, "A", "B", "Rose" and 3 give "A打赏了B,Rose*3".
                    var message = string.Format("{0}打赏了{1},{2}*{3}", packet.Body.OperationName, packet.Body.UserName,
                          packet.Body.GiftName, packet.Body.GiftNumber);
                    // FlowDocument and its blocks are WPF dispatcher objects, so the line is built
                    // and appended on the UI dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Paragraph currentMessage = new Paragraph();
                        currentMessage.Inlines.Add(new Run { Text = ("【系统】："), Foreground = Brushes.Red, FontSize = 14, });
                        currentMessage.Inlines.Add(new Run { Text = message });
                        FlowDocument.Blocks.Add(currentMessage);
                        this.OnPropertyChanged(() => FlowDocument);
                    }));

                }
            }
            else
            {
                // For a non-200 code the body is read as an RpcError and only logged. The chat and
                // totals stay unchanged.
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                Loger.Error("(TakeoverViewModel)RewardGift.GetRewardGiftMessageInvoke(Message Error " + rpcRespone.Body.ErrorMsg + ")");
            }
        }


        /// <summary>
        /// 打赏
        /// </summary>
        private void RewardGift(GiftConfigViewModel giftModel)
        {
            try
            {
                // A null gift is ignored. Without a MatchId no request is sent and nothing tells
                // the user.
                if (giftModel == null) return;
                if (!string.IsNullOrEmpty(UserInfo.MatchId))
                {
                    var matchId = UserInfo.MatchId;
                    var giftId = giftModel.Id;
                    // Sends whatever quantity is set on the gift model. The count is not reset
                    // afterwards, unlike RewardOneGift.
                    var giftNumber = giftModel.GiftNumber;
                    const int type = 1;//游戏币类型：1：英雄联盟，2：穿越火线
                    // Transport exceptions go to ResDescription through OnExceptionAction. The
                    // server's reply is handled by SendRewardGiftResp.
                    RewardService.SendRewardGiftReq(matchId, giftId, giftNumber, type, ex =>
                    {
                        OnExceptionAction(ex.Message);
                    }, SendRewardGiftResp);
                }

            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, and the user sees no message.
                Loger.Error("(LOL.TakeoverViewModel)RewardGift.RewardGiftInvoke(Message Error " + ex.StackTrace + ")");
            }

        }

        /// <summary>
        /// 打赏一次
        /// </summary>
        /// <param name="giftModel"></param>
        private void RewardOneGift(GiftConfigViewModel giftModel)
        {
            try
            {
                // Forces the quantity to exactly one before the checks, so a single unit is always
                // requested.
                giftModel.GiftNumber = 1;
                // The gift's Gold and Prestige must be non-empty, which means the model came from
                // a loaded configuration. Otherwise nothing is sent.
                if (_takeoverService != null
                    && !string.IsNullOrEmpty(giftModel.Gold)
                    && !string.IsNullOrEmpty(giftModel.Prestige)
                    && giftModel.GiftNumber != 0)
                {
                    var matchId = UserInfo.MatchId;
                    var giftid = giftModel.Id;
                    var giftNumber = giftModel.GiftNumber;
                    const int type = 1;//游戏币类型：1：英雄联盟，2：穿越火线
                    RewardService.SendRewardGiftReq(matchId, giftid, giftNumber, type, ex =>
                                                                    {
                                                                        OnExceptionAction(ex.Message);
                                                                    }, SendRewardGiftResp);
                    // Resets the quantity as soon as the request is queued, before
                    // SendRewardGiftResp arrives, whatever the result.
                    giftModel.GiftNumber = 0;
                }
            }
            catch (Exception ex)
            {
                // A null giftModel throws on the first assignment and ends up here, where it is
                // logged with no user message.
                Loger.Error("(LOL.TakeoverViewModel.RewardOneGift(" + ex.StackTrace + ")");
            }
        }

        /// <summary>
        /// Backs RefreshGiftNumCmd by setting the chosen quantity back to zero.
        /// </summary>
        private void RefreshGiftInvoke(GiftConfigViewModel model)
        {
            model.GiftNumber = 0;
        }

        /// <summary>
        /// 发送打赏礼物返回
        /// </summary>
        /// <param name="bytes"></param>
        private void SendRewardGiftResp(byte[] bytes)
        {
            // Handles failures only. On a 200 response this method does nothing, and team totals
            // change later through GetRewardGiftMessageInvoke.
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);
            if (respHeader.Code != 200)
            {
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                Loger.ErrorFormat("(TakeoverViewModel)RewardGift.SendRewardGiftResp(" + rpcRespone.Body.ErrorMsg + ")");
                // Each known failure code is shown as a message box. Codes not listed here are
                // only logged.
                switch (respHeader.Code)
                {

                    case 404:
                        PopMessageBox("无用财富信息！");
                        return;
                    // 401 shows a message and also broadcasts "ChangeGoldMsg" so other listeners
                    // can refresh the gold balance.
                    case 401:
                        PopMessageBox("您的金币不足！");
                        //抛出变更金币的消息
                        MessageManager.SendMessage("ChangeGoldMsg");
                        return;
                    case 402:
                        PopMessageBox("无比赛信息！");
                        return;
                    case 403:
                        PopMessageBox("无手续费配置信息！");
                        return;
                    case 405:
                        PopMessageBox("无裁判信息！");
                        return;
                    case 502:
                        PopMessageBox("打赏失败！");
                        return;
                    case 406:
                        PopMessageBox("无礼物配置信息！");
                        return;
                }
            }
        }

        /// <summary>
        /// 提示消息框
        /// </summary>
        /// <param name="content"></param>
        private void PopMessageBox(string content)
        {
            // Invoke is synchronous, so the calling network callback waits until the box has been
            // shown on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MetroMessageBox.Show(content);
                }));
        }

        /// <summary>
        /// 获取打赏礼物配置
        /// </summary>
        private void GetRewardGiftConfig()
        {
            // Uses the service field instead of the static RewardService used for tipping. The
            // response arrives in GetRewardGiftConfigResp.
            if (_takeoverService != null)
            {
                _takeoverService.GetRewardGiftConfig(ex =>
                {
                    OnExceptionAction(ex.Message);
                }, GetRewardGiftConfigResp);
            }
        }

        /// <summary>
        /// 获取打赏礼物配置返回信息
        /// </summary>
        /// <param name="bytes"></param>
        private void GetRewardGiftConfigResp(byte[] bytes)
        {
            // On success the catalogue is rebuilt from scratch. On failure the previous
            // collections are kept and the error is logged.
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);
            if (respHeader.Code == 200)
            {
                RpcRespone<RewardGiftConfigResp> packet = new RpcRespone<RewardGiftConfigResp>();
                packet.Deserialize(ref bytes);
                if (packet.Body == null) return;
                string url = packet.Body.GiftUrlPrefix;
                var queue = new ObservableCollection<GiftConfigViewModel>();
                // Expects GiftSettings and GiftNumber to be non-null. A null list throws out of
                // this callback.
                foreach (GiftSetting setting in packet.Body.GiftSettings)
                {
                    var model = new GiftConfigViewModel();
                    model.Desc = setting.Desc;
                    model.Gold = setting.Gold;
                    model.Id = setting.Id;
                    model.Name = setting.Name;
                    // Photo URLs join the response prefix and the file name with a slash. For
                    // example, prefix "p" and photo "a.png" give "p/a.png".
                    model.Photo = url + "/" + setting.Photo;
                    model.Prestige = setting.Prestige;
                    queue.Add(model);
                }
                GiftConfigCollection = queue;
                // Only the Number of each quantity entry is kept, in server order, for the
                // quantity picker.
                var nums = packet.Body.GiftNumber.Select(num => num.Number).ToList();
                NumberCollection = nums;
            }
            else
            {
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                Loger.ErrorFormat("(TakeoverViewModel)RewardGift.GetRewardGiftConfigResp(" + rpcRespone.Body.ErrorMsg + ")");
            }
        }

        /// <summary>
        /// 通知玩家交易完成
        /// </summary>
        /// <param name="bytes"></param>
        private void NotifyRefereeCompleteTaskMsgAction(byte[] bytes)
        {
            // Fires when the referee's task is finished. On success the referee is cleared and the
            // screen moves on.
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);
            if (respHeader.Code == 200)
            {
                // RefereeResultInfo is set to null first, so referee chat lines are no longer
                // tagged once the view changes to "VoteEscView".
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RefereeResultInfo = null;
                    MessageManager.SendMessage("LolOpenView", "VoteEscView");
                });
            }
            else
            {
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                // A failure is shown through ResDescription and the current view stays.
                ResDescription = rpcRespone.Body.ErrorMsg;
            }
        }

        #region Message
        /// <summary>
        /// 发送消息
        /// </summary>
        private void SendMessageInvoke()
        {
            // An empty input sends nothing. The team is looked up again on every send.
            if (!string.IsNullOrEmpty(MsgContent))
            {
                // A user in neither team gets team id -1, and that value is still sent.
                _teamTuple = GetTeamFromUserId(UserInfo.Uid);
                _sentContent = MsgContent;
                _takeoverService.SendMessageReq(
                        UserInfo.MatchId,
                        _teamTuple.Item1,
                        MsgContent,
                        ex =>
                        {
                            OnExceptionAction(ex.Message);
                        },
                        SendMessageResp);
            }
        }

        /// <summary>
        /// 发送消息回调
        /// </summary>
        /// <param name="bytes"></param>
        private void SendMessageResp(byte[] bytes)
        {
            // On success the user's own message is echoed locally in their team's label and color.
            // It is not taken from the server broadcast.
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Echoes the text that was sent and clears the box only if it still holds
                    // that text.
                    Paragraph currentMessage = ParagraphHelper.CreateGameMsgParagraph(
                        _teamTuple.Item2,
                        UserInfo.UserModel.UserName,
                        _sentContent,
                        _teamTuple.Item3);
                    FlowDocument.Blocks.Add(currentMessage);
                    this.OnPropertyChanged(() => FlowDocument);
                    if (MsgContent == _sentContent) MsgContent = "";
                });
            }
            else
            {
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                ResDescription = rpcRespone.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// 接收聊天信息
        /// </summary>
        /// <param name="bytes"></param>
        private void RecvChatMsgAction(byte[] bytes)
        {
            // Unlike the other handlers, no header is split off first. The whole buffer is
            // deserialized as the chat body, and an empty body is dropped.
            RpcRespone<RecvMessage> packet = new RpcRespone<RecvMessage>();
            packet.Deserialize(ref bytes);
            if (packet.Body == null) return;
            RecvMessage msg = packet.Body;
            // The sender's label and color are worked out on the UI dispatcher, from the team
            // lists and the referee info as they are at that moment.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageModel model = ToTeamMessage(msg);
                Paragraph currentMessage = ParagraphHelper.CreateGameMsgParagraph(
                        model.RoleName,
                        model.From,
                        model.Content,
                        model.TextColor);
                FlowDocument.Blocks.Add(currentMessage);
                this.OnPropertyChanged(() => FlowDocument);
            }));
        }
        #endregion

        /// <summary>
        /// 通知房间已创建
        /// </summary>
        /// <param name="bytes"></param>
        private void NotifyRoomCreatedMsgAction(byte[] bytes)
        {
            // Room notices are ignored unless the user's game type is Rank or Friendly.
            if (UserInfo.UserModel.GameType != EnumGameType.Rank &&
                UserInfo.UserModel.GameType != EnumGameType.Friendly) return;
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);
            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyRoomCreatedResp> packet = new RpcRespone<NotifyRoomCreatedResp>();
                packet.Deserialize(ref bytes);
                // Only NotifyType 3 is acted on. Other notice types are decoded and then ignored.
                if (packet.Body.NotifyType == 3)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The same text goes to three places: a system message in the message
                        // center, a red system line in the chat log, and a call to
                        // UserInfo.OpenLolClient.
                        var sysMessage = new SysMessageReq("提示", packet.Body.Msg, SysMessageType.OK);
                        Messenger.Default.Send(sysMessage, "SysMessageCenterMsg");

                        Paragraph currentMessage = new Paragraph();
                        currentMessage.Inlines.Add(new Run { Text = ("【系统】："), Foreground = Brushes.Red, FontSize = 14, });
                        currentMessage.Inlines.Add(new Run { Text = packet.Body.Msg });
                        FlowDocument.Blocks.Add(currentMessage);
                        this.OnPropertyChanged(() => FlowDocument);

                        UserInfo.OpenLolClient();
                    }
                    ));

                }
            }
            else
            {
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                ResDescription = rpcRespone.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// 裁判接受比赛交易成功
        /// </summary>
        /// <param name="bytes"></param>
        private void NotifyRefereeReceiveSuccessCallback(byte[] bytes)
        {
            // Fires when the referee accepts the match. It loads the match roster and switches to
            // this view.
            byte[] headBuffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headBuffer);

            if (respHeader.Code == 200)
            {
                RpcRespone<NotifyRefereeReceiveSuccessResp> packet = new RpcRespone<NotifyRefereeReceiveSuccessResp>();
                packet.Deserialize(ref bytes);

                // Order matters inside the dispatcher call. The referee info and both team lists
                // are filled before "TakeoverView" is broadcast. That broadcast comes back to
                // OpenViewCallback, which clears the chat.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //播放声音通知
                    AppSounds.TakeOver.Play();

                    //调换页面
                    RefereeResultInfo = packet.Body.MatchResult.RefereeResultInfo;
                    // Blue side becomes GamePlayer (team 1) and red side becomes EnemyGamePlayer
                    // (team 2). Every team lookup in this class depends on this mapping.
                    ToAreaList(packet.Body.MatchResult.BlueSideUsers, GamePlayer);
                    ToAreaList(packet.Body.MatchResult.RedSideUsers, EnemyGamePlayer);
                    MessageManager.SendMessage("LolOpenView", "TakeoverView");
                }));
            }
            else
            {
                RpcRespone<RpcError> rpcRespone = new RpcRespone<RpcError>();
                rpcRespone.Deserialize(ref bytes);
                ResDescription = rpcRespone.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// Replaces a team list's contents with the given users, on the UI dispatcher. When called
        /// from a dispatcher callback, as in NotifyRefereeReceiveSuccessCallback, it runs right
        /// away on the same thread.
        /// </summary>
        private void ToAreaList(IEnumerable<UserBasicInfo> infos, ObservableCollection<QueueModel> list)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
             {
                 if (list != null)
                 {
                     list.Clear();
                 }
                 foreach (UserBasicInfo info in infos)
                 {
                     list.Add(new QueueModel()
                     {
                         UserId = info.UserId,
                         UserName = info.UserName,
                         AvatarId = info.AvatarId,
                         Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(info.AvatarId),
                         Email = info.Email,
                         LolNickName = info.GameNickName,
                         Mobile = info.Mobile,
                     });
                 }
             }));
        }

        /// <summary>
        /// 获取聊天消息对象
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public MessageModel ToTeamMessage(RecvMessage msg)
        {
            // Only System and RefereeMsg types are filled in. Any other type returns an empty
            // MessageModel, which is still added to the log.
            MessageModel model = new MessageModel();
            if (msg.MsgType == (int)LolChatMsgTypeConst.System ||
                msg.MsgType == (int)LolChatMsgTypeConst.RefereeMsg)
            {
                // Defaults to a red "系统" line with no sender name. This is used when the sender is
                // not found in either team or as the referee.
                model.RoleName = "系统";
                model.From = string.Empty;
                model.Content = msg.Text;
                model.TextColor = Colors.Red;
                if (GamePlayer != null)
                {
                    var userModel = GamePlayer.FirstOrDefault(o => o.UserId == msg.From);
                    if (userModel != null)
                    {
                        model.RoleName = "队伍1";
                        model.From = userModel.UserName;
                        model.TextColor = Colors.CornflowerBlue;
                    }
                }
                // Checks run in order and a later match overrides an earlier one, so the referee
                // wins over team 2, and team 2 wins over team 1. For example, an id present in
                // both team lists is labelled "队伍2" in yellow.
                if (EnemyGamePlayer != null)
                {
                    var userModel = EnemyGamePlayer.FirstOrDefault(o => o.UserId == msg.From);
                    if (userModel != null)
                    {
                        model.RoleName = "队伍2";
                        model.From = userModel.UserName;
                        model.TextColor = Colors.Yellow;
                    }

                }
                if (RefereeResultInfo != null && msg.From == RefereeResultInfo.RefereeUserId)
                {
                    model.RoleName = "裁判";
                    model.From = RefereeResultInfo.RefereeUserName;
                    model.TextColor = Colors.DarkOrange;
                }
            }
            return model;
        }

        /// <summary>
        /// Returns the team id, label and color for a user, which SendMessageInvoke sends and
        /// SendMessageResp uses to style the echo.
        /// </summary>
        private Tuple<int, string, Color> GetTeamFromUserId(long userId)
        {
            // The default is (-1, empty label, default Color), used when the user is in neither
            // list.
            Tuple<int, string, Color> tuple = Tuple.Create<int, string, Color>(-1, string.Empty, new Color());
            if (GamePlayer != null)
            {
                var userModel = GamePlayer.FirstOrDefault(o => o.UserId == userId);
                if (userModel != null)
                {
                    tuple = Tuple.Create(1, "队伍1", Colors.CornflowerBlue);
                }
            }
            // Team 2 is checked last and overrides team 1. Team 2 is given id 0, not 2, so team 1
            // is 1 and team 2 is 0.
            if (EnemyGamePlayer != null)
            {
                var userModel = EnemyGamePlayer.FirstOrDefault(o => o.UserId == userId);
                if (userModel != null)
                {
                    tuple = Tuple.Create(0, "队伍2", Colors.Yellow);
                }

            }
            return tuple;
        }

        /// <summary>
        /// Every service failure callback in this class goes through here, so the error text
        /// appears in ResDescription.
        /// </summary>
        public void OnExceptionAction(string messsage)
        {
            ResDescription = messsage;
        }


        #endregion
    }
}
