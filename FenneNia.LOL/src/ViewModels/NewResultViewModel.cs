/*
 * Drives the post-match result screen. A three-second DispatcherTimer polls a named shared-memory
 * block while UserInfo.MatchId is set. Once the block's leading int is non-zero, the JSON stored
 * there is parsed into GamePlayer and EnemyGamePlayer, reported to the server, and the flag is
 * zeroed. A successful report clears UserInfo.MatchId, and that stops the polling. The server's
 * battle-result notice then fills the label, point, experience and gold properties and opens the
 * view. Chat comes in through RecvChatMsgAction and goes out through SendMessageInvoke and
 * SendMessageResp, and both append to FlowDocument.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using static FenneNia.LOL.Common.UserInfo;
using FenneNia.LOL.Models;
using FenneNia.Domain.Entity.MessageResp;

namespace FenneNia.LOL.ViewModels
{
    public class NewResultViewModel : LoLViewModelBase
    {
        INewResultService _newResultService;
        /// <summary>
        /// Holds the team number, label and color captured when a chat message is sent.
        /// SendMessageResp reads them back to style the local copy of that message.
        /// </summary>
        System.Tuple<int, string, Color> _teamTuple;

        private string _myMatchId;
        private string _myLabContent;
        private string _myGamePoint;
        /// <summary>
        /// Totals are numbers taken from the server. The matching string properties hold signed
        /// per-match changes such as "+12".
        /// </summary>
        private int _myTotalGamePoint;
        private string _myExperienceValue;
        private int _myTotalExperienceValue;
        private string _myWorth;
        private double _myTotalWorth;
        private ICommand _overtimeCommand;
        private ICommand _continueFightingCommand;
        private ICommand _returnHomeCommand;
        private FlowDocument _myFlowDocument;
        private string _msgContent;
        private string _sentContent;
        /// <summary>
        /// Polls shared memory for a finished game's result. It is created once in the constructor.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _Timer;

        public string MatchId
        {
            get { return _myMatchId; }
            set
            {
                if (_myMatchId == value) return;
                _myMatchId = value;
                OnPropertyChanged(() => MatchId);
            }
        }

        public string LabContent
        {
            get { return _myLabContent; }
            set
            {
                if (_myLabContent == value) return;
                _myLabContent = value;
                OnPropertyChanged(() => LabContent);
            }
        }

        public string GamePoint
        {
            get { return _myGamePoint; }
            set
            {
                if (_myGamePoint == value) return;
                _myGamePoint = value;
                OnPropertyChanged(() => GamePoint);
            }
        }

        public int TotalGamePoint
        {
            get { return _myTotalGamePoint; }
            set
            {
                if (_myTotalGamePoint == value) return;
                _myTotalGamePoint = value;
                OnPropertyChanged(() => TotalGamePoint);
            }
        }

        public string ExperienceValue
        {
            get { return _myExperienceValue; }
            set
            {
                if (_myExperienceValue == value) return;
                _myExperienceValue = value;
                OnPropertyChanged(() => ExperienceValue);
            }
        }

        public int TotalExperienceValue
        {
            get { return _myTotalExperienceValue; }
            set
            {
                if (_myTotalExperienceValue == value) return;
                _myTotalExperienceValue = value;
                OnPropertyChanged(() => TotalExperienceValue);
            }
        }

        public string Worth
        {
            get { return _myWorth; }
            set
            {
                if (_myWorth == value) return;
                _myWorth = value;
                OnPropertyChanged(() => Worth);
            }
        }

        public double TotalWorth
        {
            get { return _myTotalWorth; }
            set
            {
                if (_myTotalWorth == value) return;
                _myTotalWorth = value;
                OnPropertyChanged(() => TotalWorth);
            }
        }

        public ICommand OvertimeCommand
        {
            get
            {
                // The command is created once and cached. Its parameter is the target user id for
                // the buddy request. Transport failures go to a message box, and the reply goes to
                // ResponeOKAction.
                return _overtimeCommand ?? (_overtimeCommand = new RelayCommand<long>(userId =>
                {
                    ImService.AddBuddyRequest(userId, ex => InvokeExceptionAction(ex.Message), ResponeOKAction);
                }));
            }
        }

        private void InvokeExceptionAction(string message)
        {
            iMessageBox.Show(message);
        }

        public ICommand ContinueFightingCommand
        {
            get
            {
                return _continueFightingCommand ?? (_continueFightingCommand = new RelayCommand(() =>
                {
                    // A team rebuild is requested only when UserInfo.Invitation is set; otherwise
                    // the command does nothing. On a 200 reply, RebuildTeamArgsCallback opens the
                    // matching view.
                    if (UserInfo.Invitation)
                    {
                        _newResultService.RebuildTeamArgs(RebuildTeamArgsCallback);
                    }
                }));
            }
        }

        public ICommand ReturnHomeCommand
        {
            get
            {
                return _returnHomeCommand ?? (_returnHomeCommand = new RelayCommand(() =>
                {
                    // Opens the matching view directly, with no server call, unlike
                    // ContinueFightingCommand.
                    MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                }));
            }
        }

        public FlowDocument FlowDocument
        {
            get { return _myFlowDocument; }
            set
            {
                if (Equals(_myFlowDocument, value)) return;
                _myFlowDocument = value;
                OnPropertyChanged(() => FlowDocument);
            }
        }

        /// <summary>
        /// Raw JSON last read from shared memory. It is replaced on each tick that finds a pending
        /// result.
        /// </summary>
        public string ResultJson { get; set; }

        public ICommand SendMessageCmd { get; set; }

        public string MsgContent
        {
            get { return _msgContent; }
            set { SetProperty(ref _msgContent, value, "MsgContent"); }
        }

        public NewResultViewModel()
        {
            _newResultService = new NewResultService();
            // Init runs first so the player collections exist and the chat is empty before the
            // handlers registered below start delivering data.
            Init();
            TotalGamePoint = 0;
            TotalExperienceValue = 0;
            // Everything starts at zero, so the screen shows neutral values until a result notice
            // fills it.
            TotalWorth = 0.0;

            GamePoint = "0";
            ExperienceValue = "0";
            Worth = "0";
            SendMessageCmd = new RelayCommand(SendMessageInvoke);
            // Incoming chat arrives as raw packet bytes under the RecvChatMsg token and is decoded
            // in RecvChatMsgAction.
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);

            // The final server verdict for the match arrives here, separately from the report sent
            // by the timer.
            MessageManager.HandleMessage<byte[]>("NotifyBattleResultMsg", NotifyBattleResultMsgAction);
            if(_Timer!=null)
            {
                _Timer.Stop();
                _Timer = null;
            }
            // Each tick runs every three seconds and does nothing until UserInfo.MatchId is
            // non-empty.
            _Timer = new System.Windows.Threading.DispatcherTimer();
            _Timer.Interval = new TimeSpan(0, 0, 0, 3);
            _Timer.Tick += new EventHandler(_Timer_Tick);
            _Timer.Start();
        }

        private void _Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // An empty match id means there is nothing to report, either before a match or
                // after ReportBattleResultAction cleared it on success.
                if (UserInfo.MatchId == null || UserInfo.MatchId.Equals(""))
                {
                    return;
                }

                IntPtr hFile = UserInfo.OpenFileMapping((uint)UserInfo.FileMapAccess.FileMapAllAccess, false, "LOL_GAME_STATE");
                // Zero offsets and a zero length map the whole mapping from its start. A zero
                // view, as when the named mapping cannot be opened, ends the tick.
                IntPtr pView = UserInfo.MapViewOfFile(hFile, UserInfo.FileMapAccess.FileMapAllAccess, 0u, 0u, 0u);
                if (pView == IntPtr.Zero)
                {
                    return;
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // The first four bytes act as a ready flag: zero means no result is
                        // waiting.
                        int state = Marshal.ReadInt32(pView);
                        if (state != 0)
                        {
                            // Clears the chat and replaces both player collections before they are
                            // refilled below.
                            Init();
                            Loger.Info("(LOL)Get NewJson");
                            // Reads a null-terminated UTF-16 string from the start of the view.
                            ResultJson = Marshal.PtrToStringUni(pView);
                            Loger.Info("(LOL)Get Json");

                            JObject result = (JObject)JsonConvert.DeserializeObject(ResultJson);
                            // Each team's stats sit under source as a JSON string, so they are
                            // parsed a second time into arrays.
                            JArray myTeam = (JArray)JsonConvert.DeserializeObject(result["body"]["teamPlayerParticipantStats"]["source"].ToString());
                            JArray otherTeam = (JArray)JsonConvert.DeserializeObject(result["body"]["otherTeamPlayerParticipantStats"]["source"].ToString());
                            AddItem(myTeam, GamePlayer);
                            AddItem(otherTeam, EnemyGamePlayer);
                            Loger.Info("(LOL)Get ReadyJson");

                            // Both teams go into one list for the report, own team first.
                            List<GameDetailModel> details = GamePlayer.Select(ToGameDetail).ToList();
                            details.AddRange(EnemyGamePlayer.Select(ToGameDetail));

                            Loger.Info("(LOL)Upload Json");
                            // gameId and gameLength are parsed from text. A non-numeric value
                            // throws into the catch below before the flag is cleared, so the next
                            // tick tries the same result again.
                            _newResultService.ReportBattleResult(ReportBattleResultAction, UserInfo.MatchId,
                                long.Parse(result["body"]["gameId"].ToString()), details,
                                int.Parse(result["body"]["gameLength"].ToString()));

                            // Zeroing the flag marks the result as consumed. Later ticks then take
                            // the else branch instead of reporting it again.
                            UserInfo.RtlZeroMemory(pView, 4);
                            UserInfo.UnmapViewOfFile(pView);
                            UserInfo.CloseHandle(hFile);
                            Loger.Info("(LOL)Delete Json");
                        }
                        else
                        {
                            // Nothing is pending, so the view and handle are released at once.
                            UserInfo.UnmapViewOfFile(pView);
                            UserInfo.CloseHandle(hFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        UserInfo.UnmapViewOfFile(pView);
                        UserInfo.CloseHandle(hFile);
                        iMessageBox.Show(ex.Message);
                    }
                }));
            }
            catch (Exception ex)
            {
                iMessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Copies only the fields the server report needs; KillsCount, KAD, nickname and avatar
        /// stay behind.
        /// </summary>
        private static GameDetailModel ToGameDetail(QueueModel item)
        {
            return new GameDetailModel
            {
                Uid = item.UserId,
                Kills = item.Kills,
                Deaths = item.Deaths,
                Assists = item.Assists,
                Win = item.Win,
                HeroName = item.HeroName,
                Team = item.Team
            };
        }

        private void ReportBattleResultAction(byte[] bytes)
        {
            // The header is read from the slice at offset 4, length 18, the same as in every other
            // reply handler here.
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing the match id stops _Timer_Tick from polling again.
                    UserInfo.MatchId = "";
                }));
                return;
            }
            // For any other code, the whole buffer is read as an error body and its message is
            // shown through ResDescription.
            RpcRespone<RpcError> error = new RpcRespone<RpcError>();
            error.Deserialize(ref bytes);
            ResDescription = error.Body.ErrorMsg;
        }

        /// <summary>
        /// A null FlowDocument is left alone. New collection instances are assigned rather than the
        /// old ones being cleared.
        /// </summary>
        public void Init()
        {
            if (FlowDocument != null)
            {
                FlowDocument.Blocks.Clear();
            }
            GamePlayer = new ObservableCollection<QueueModel>();
            EnemyGamePlayer = new ObservableCollection<QueueModel>();
            MsgContent = "";
        }

        private void AddItem(JArray source, ObservableCollection<QueueModel> oc)
        {
            // The target is emptied first, so repeated parses never duplicate rows.
            oc.Clear();
            foreach (JToken player in source)
            {
                // Each player starts with a fixed default user name. A nickname match in
                // UserInfo.GamePlayers below replaces it with that user's id, name and avatar.
                QueueModel qmitem = new QueueModel
                {
                    LolNickName = Encoding.Unicode.GetString(Encoding.Unicode.GetBytes(player["summonerName"].ToString())),
                    UserName = "英雄联盟"
                };

                if (UserInfo.GamePlayers != null)
                {
                    // Matching uses the exact nickname string, and the first hit wins. Unmatched
                    // players keep UserId at its default.
                    QueueModel known = UserInfo.GamePlayers.FirstOrDefault(i => i.LolNickName == qmitem.LolNickName);
                    if (known != null)
                    {
                        qmitem.UserId = known.UserId;
                        qmitem.UserName = known.UserName;
                        qmitem.AvatarId = known.AvatarId;
                        qmitem.Avatars = known.Avatars;
                    }
                }

                JArray stats = (JArray)JsonConvert.DeserializeObject(player["statistics"]["source"].ToString());
                qmitem.HeroName = player["skinName"].ToString();
                int teamId = int.Parse(player["teamId"].ToString());
                // Team numbers are swapped: 100 becomes 200 and 200 becomes 100. Any other id
                // leaves Team at its default.
                if (teamId == 100)
                {
                    qmitem.Team = 200;
                }
                else if (teamId == 200)
                {
                    qmitem.Team = 100;
                }

                // Missing stats stay zero. Win keeps its default if neither WIN nor LOSE appears.
                double kills = 0.0;
                double assists = 0.0;
                double deaths = 0.0;
                foreach (JToken stat in stats)
                {
                    switch (stat["statTypeName"].ToString())
                    {
                        case "CHAMPIONS_KILLED":
                            kills = double.Parse(stat["value"].ToString());
                            break;
                        case "ASSISTS":
                            assists = double.Parse(stat["value"].ToString());
                            break;
                        case "NUM_DEATHS":
                            deaths = double.Parse(stat["value"].ToString());
                            break;
                        case "WIN":
                            qmitem.Win = 1;
                            break;
                        case "LOSE":
                            qmitem.Win = 2;
                            break;
                    }
                }

                // Values are parsed as double and truncated to int for the report, so 7.0 becomes
                // 7.
                qmitem.Kills = (int)kills;
                qmitem.Deaths = (int)deaths;
                qmitem.Assists = (int)assists;
                // For kills 6, deaths 4 and assists 2, this gives "6/4/2" and a KDA of (6+2)/4 =
                // 2.
                qmitem.KillsCount = kills + "/" + deaths + "/" + assists;
                // Deaths below one count as one, which avoids dividing by zero: kills 5, deaths 0
                // and assists 3 give "KDA 8".
                qmitem.KAD = "KDA " + Math.Round((kills + assists) / (deaths < 1.0 ? 1.0 : deaths), 2);
                oc.Add(qmitem);
            }
        }

        /// <summary>
        /// Returns -1, a neutral label and an all-zero color when the user is on neither team. The
        /// enemy team is checked last, so a user found in both teams gets the enemy entry.
        /// </summary>
        private System.Tuple<int, string, Color> GetTeamFromUserId(long userId)
        {
            System.Tuple<int, string, Color> team = System.Tuple.Create(-1, "消息", default(Color));
            if (GamePlayer != null && GamePlayer.FirstOrDefault(o => o.UserId == userId) != null)
            {
                team = System.Tuple.Create(1, "队伍1", Colors.CornflowerBlue);
            }
            if (EnemyGamePlayer != null && EnemyGamePlayer.FirstOrDefault(o => o.UserId == userId) != null)
            {
                team = System.Tuple.Create(0, "队伍2", Colors.Yellow);
            }
            return team;
        }

        private void RecvChatMsgAction(byte[] bytes)
        {
            RpcRespone<RecvMessage> packet = new RpcRespone<RecvMessage>();
            packet.Deserialize(ref bytes);
            // Packets without a body are dropped before anything touches the document.
            if (packet.Body == null)
            {
                return;
            }
            MessageModel msg = ToTeamMessage(packet.Body);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Paragraph paragraph = ParagraphHelper.CreateGameMsgParagraph(msg.RoleName, msg.From, msg.Content, msg.TextColor);
                FlowDocument.Blocks.Add(paragraph);
                // The FlowDocument reference does not change, so the setter's equality check would
                // suppress notification; the event is raised directly instead.
                OnPropertyChanged(() => FlowDocument);
            }));
        }

        /// <summary>
        /// Only MsgType 3 fills the model. It starts as a red system line and is relabeled with the
        /// sender's name and team color when msg.From matches a player. The enemy lookup runs last,
        /// so it takes precedence.
        /// </summary>
        public MessageModel ToTeamMessage(RecvMessage msg)
        {
            MessageModel model = new MessageModel();
            if (msg.MsgType == 3)
            {
                model.RoleName = "系统";
                model.From = string.Empty;
                model.Content = msg.Text;
                model.TextColor = Colors.Red;
                if (GamePlayer != null)
                {
                    QueueModel sender = GamePlayer.FirstOrDefault(o => o.UserId == msg.From);
                    if (sender != null)
                    {
                        model.RoleName = "队伍1";
                        model.From = sender.UserName;
                        model.TextColor = Colors.CornflowerBlue;
                    }
                }
                if (EnemyGamePlayer != null)
                {
                    QueueModel sender = EnemyGamePlayer.FirstOrDefault(o => o.UserId == msg.From);
                    if (sender != null)
                    {
                        model.RoleName = "队伍2";
                        model.From = sender.UserName;
                        model.TextColor = Colors.Yellow;
                    }
                }
            }
            return model;
        }

        private void SendMessageInvoke()
        {
            // Empty input sends nothing.
            if (string.IsNullOrEmpty(MsgContent))
            {
                return;
            }
            // The team is captured before sending, so SendMessageResp can style the local line
            // when the reply arrives.
            _teamTuple = GetTeamFromUserId(UserInfo.Uid);
            _sentContent = MsgContent;
            // Transport exceptions go to ResDescription through OnExceptionAction.
            _newResultService.SendMessageReq(UserInfo.MatchId, MsgContent, ex => OnExceptionAction(ex.Message), SendMessageResp);
        }

        private void SendMessageResp(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // On success, the sent text is appended under the current user's name with the
                    // captured team label and color, and the input is then cleared if it still
                    // holds that text.
                    Paragraph paragraph = ParagraphHelper.CreateGameMsgParagraph(_teamTuple.Item2, UserInfo.UserModel.UserName, _sentContent, _teamTuple.Item3);
                    FlowDocument.Blocks.Add(paragraph);
                    OnPropertyChanged(() => FlowDocument);
                    if (MsgContent == _sentContent) MsgContent = "";
                }));
                return;
            }
            RpcRespone<RpcError> error = new RpcRespone<RpcError>();
            error.Deserialize(ref bytes);
            ResDescription = error.Body.ErrorMsg;
        }

        private void ResponeOKAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                // A 200 reply only confirms that the buddy request was sent.
                iMessageBox.Show("请求已成功发出！");
                return;
            }
            RpcRespone<RpcError> error = new RpcRespone<RpcError>();
            error.Deserialize(ref bytes);
            ResDescription = error.Body.ErrorMsg;
        }

        public void OnExceptionAction(string messsage)
        {
            ResDescription = messsage;
        }

        /// <summary>
        /// Only a 200 reply moves to the matching view. Errors stay on this screen through
        /// ResDescription.
        /// </summary>
        private void RebuildTeamArgsCallback(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                return;
            }
            RpcRespone<RpcError> error = new RpcRespone<RpcError>();
            error.Deserialize(ref bytes);
            ResDescription = error.Body.ErrorMsg;
        }

        /// <summary>
        /// On a 200 notice, resets the user's status and game type, publishes the status, sets the
        /// result label and fills the totals.
        /// </summary>
        private void NotifyBattleResultMsgAction(byte[] bytes)
        {
            byte[] headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                RpcRespone<BattleResultResp> packet = new RpcRespone<BattleResultResp>();
                packet.Deserialize(ref bytes);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Status goes back to 0, and the change is published on IMSelectedStatusMsg
                    // for other views.
                    UserInfo.UserModel.Status.Id = 0;
                    UserInfo.UserModel.GameType = default(EnumGameType);
                    Messenger.Default.Send<int>(UserInfo.UserModel.Status.Id, "IMSelectedStatusMsg");
                    switch (packet.Body.Win)
                    {
                        case 1:
                            LabContent = "胜利";
                            // With CardType 1, the gold change is pushed on both channels.
                            // CardType is then set to -1, so a repeated notice does not push it
                            // again.
                            if (UserInfo.CardType == 1)
                            {
                                MessageManager.SendMessage("UpdateFreeGold", (long)packet.Body.ChangeGold);
                                Messenger.Default.Send<long>((long)packet.Body.ChangeGold, "UpdateHsFreeGold");
                                UserInfo.CardType = -1;
                            }
                            break;
                        case 3:
                            LabContent = "无效";
                            break;
                        case 5:
                            LabContent = "无效";
                            break;
                        // The waiting state returns early: totals stay unchanged and the result
                        // view is not opened.
                        case 4:
                            LabContent = "等待结果";
                            return;
                        default:
                            LabContent = "失败";
                            if (UserInfo.CardType == 1)
                            {
                                MessageManager.SendMessage("UpdateFreeGold", (long)packet.Body.ChangeGold);
                                Messenger.Default.Send<long>((long)packet.Body.ChangeGold, "UpdateHsFreeGold");
                                UserInfo.CardType = -1;
                            }
                            break;
                    }
                    try
                    {
                        MatchId = "比赛ID:" + packet.Body.MatchId;
                        TotalGamePoint = packet.Body.TotalGamePoint;
                        TotalExperienceValue = packet.Body.TotalExperienceValue;
                        TotalWorth = packet.Body.TotalGold;
                        // Changes get a plus sign unless they are negative: 12 gives "+12", 0
                        // gives "+0" and -5 gives "-5".
                        GamePoint = packet.Body.GamePoint < 0 ? packet.Body.GamePoint.ToString() : "+" + packet.Body.GamePoint;
                        ExperienceValue = packet.Body.ExperienceValue < 0 ? packet.Body.ExperienceValue.ToString() : "+" + packet.Body.ExperienceValue;
                        Worth = packet.Body.ChangeGold < 0 ? packet.Body.ChangeGold.ToString() : "+" + packet.Body.ChangeGold;
                        // The result view opens only after every field is set. An exception above
                        // skips this step and shows the message instead.
                        MessageManager.SendMessage("LolOpenView", "NewResultView");
                    }
                    catch (Exception ex)
                    {
                        iMessageBox.Show(ex.Message);
                    }
                }));
                return;
            }
            RpcRespone<RpcError> error = new RpcRespone<RpcError>();
            error.Deserialize(ref bytes);
            ResDescription = error.Body.ErrorMsg;
        }
    }
}
