/*
 * Drives one matched game from the player's side. It keeps the score, the round number, a running
 * game clock and a countdown that holds the result buttons disabled, and shows match chat. User
 * commands (report a result, request cancel, forfeit, chat) go to an IGamePlayingService; each
 * reply comes back to a matching *Resp callback that reads a response header and treats code 200
 * as success. Server pushes arrive as byte arrays through Messenger tokens registered in the
 * constructor, and each handler ignores them once IsPlaying is false. ClearUp stops both timers,
 * and Release also unregisters from Messenger, so Release must run when the workspace is
 * discarded.
 */
using System;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Models;
using FenneNia.Domain.Entity.Hearthstone;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models.Hearthstone;
using FenneNia.NetCore.Utils;
using FenneNia.Resources;
using FenneNia.NetCore.Packet;
using FenneNia.UI.Controls;
using FenneNia.Domain.Entity;

namespace FenneNia.Hearthstone.ViewModels
{
    /// <summary>
    /// Implements IWorkSpace; leaving the workspace is requested by sending a page name on the
    /// "HsChangeWorkSpace" Messenger token rather than by navigating directly.
    /// </summary>
    class MatchPlayingViewModel : BindableBase, IWorkSpace
    {
        private const string StrBlueRole = "主场";
        private const string StrRedRole = "客场";
        private const string StrSysRole = "系统";
        private const string StrPlaying = "比赛进行中";
        private const string StrVictory = "胜利";
        private const string StrDefeat = "败北";
        private const string StrDraw = "平局";

        /// <summary>
        /// Seconds the result buttons stay disabled after each round starts; StartDelayTimer copies
        /// it into DelayTime.
        /// </summary>
        private const int DelayTotalTime = 180;

        /// <summary>
        /// Scores come only from the server's GameScore string in ShowGameResult and are reset to
        /// zero by Refresh and ClearUp.
        /// </summary>
        private int _blueScore;
        private int _redScore;
        private int _turnNumber = 1;
        private bool _resultBtnIsEnable;
        /// <summary>
        /// Counts down from DelayTotalTime once per second; when it reaches zero, DelayTimerOnTick
        /// enables the result buttons.
        /// </summary>
        private int _delayTime = DelayTotalTime;
        private string _statusDescription ;
        private string _totalTime;
        /// <summary>
        /// Match id sent with every request; it is set only by Refresh(MatchModel), so the
        /// single-argument constructor leaves it null.
        /// </summary>
        private string _matchId;
        /// <summary>
        /// Holds elapsed play time as an offset from year 1, midnight, so formatting it with
        /// "HH:mm:ss" gives the clock text directly.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Cleared by ClearUp; every push handler returns early when false, so notifications that
        /// arrive after the match is left are dropped.
        /// </summary>
        private bool _isPlaying = true;
        /// <summary>
        /// Both timers run on thread-pool threads; they are created only when the field is null,
        /// which keeps repeated Refresh calls from starting duplicates.
        /// </summary>
        private System.Threading.Timer _gameTimer;
        private System.Threading.Timer _delayTimer;
        private string _msgContent = string.Empty;
        /// <summary>
        /// Text of the last chat message sent, kept so SendMessageResp can echo it once the server
        /// confirms it.
        /// </summary>
        private string _sentContent;
        /// <summary>
        /// Text of the last system message sent, echoed and then cleared by SendSysMessageResp.
        /// </summary>
        private string _sysContent = string.Empty;
        /// <summary>
        /// The local player; its Uid decides which side a message or result belongs to.
        /// </summary>
        private readonly PlayerModel _player;
        private PlayerProfileModel _bluePlayer;
        private PlayerProfileModel _redPlayer;
        private readonly IGamePlayingService _playGameService;
        /// <summary>
        /// Match type from the match data; a BetGold of zero or less makes ShowGameResult broadcast
        /// the new free-gold balance.
        /// </summary>
        private TypeModel _typeModel;

        /// <summary>
        /// Builds the commands, subscribes to the four server push tokens and starts a fresh round
        /// with both timers running.
        /// </summary>
        public MatchPlayingViewModel(PlayerModel player)
        {
            _player = player;
            _playGameService = new Services.GamePlayingService();

            VictoryCmd = new RelayCommand(VictoryInvoke);
            DefeatCmd = new RelayCommand(DefeatInvoke);
            DrawCmd = new RelayCommand(DrawInvoke);
            HelperCmd = new RelayCommand(HelperInvoke);
            StopGameCmd =  new RelayCommand(StopGameInvoke);
            CancelGameCmd = new RelayCommand(CancelGameInvoke);
            CopyBindingNameCmd = new RelayCommand<string>(CopyBindingNameInvoke);
            SendChatMessageCmd = new RelayCommand(SendChatMessageInvoke);
            SendSysMessageCmd = new RelayCommand<string>(SendSysMessageInvoke);
            SendInnerMessageCmd = new RelayCommand<string>(SendInnerMessageInvoke);
            BackToFlowCmd = new RelayCommand(BackToFlowInvoke);
            BackToStartCmd = new RelayCommand(BackToStartInvoke);

            // Each Register here is undone only by Messenger.Default.Unregister in Release.
            Messenger.Default.Register<byte[]>(this, "RecvChatMsg", RecvChatMsgAction);
            Messenger.Default.Register<byte[]>(this, "HsNotifyGameResultMsg", GameResultAction);
            Messenger.Default.Register<byte[]>(this, "HsNotifyCancelGameMsg", GameCancleAction);
            Messenger.Default.Register<byte[]>(this, "HsNotifyGameOverMsg", GameOverAction);

            Refresh();
        }

        /// <summary>
        /// Chains to the single-argument constructor, so Refresh() runs first and
        /// Refresh(matchData) then loads the players and match id; the second call only resets the
        /// clocks, because both timers already exist.
        /// </summary>
        public MatchPlayingViewModel(PlayerModel player,MatchModel matchData)
            : this(player)
        {
            // Loads players, match id and match type on top of the state already reset by the
            // chained constructor.
            Refresh(matchData);
        }

        /// <summary>
        /// 用于弹出聊天的消息框
        /// </summary>
        public IShowMessageView View { get; set; }

        #region Commands

        /// <summary>
        /// 胜利命令
        /// </summary>
        public ICommand VictoryCmd { get; set; }

        /// <summary>
        /// 败北命令
        /// </summary>
        public ICommand DefeatCmd { get; set; }

        /// <summary>
        /// 平局命令
        /// </summary>
        public ICommand DrawCmd { get; set; }

        /// <summary>
        /// 捡弹窗助手
        /// </summary>
        public ICommand HelperCmd { get; set; }

        /// <summary>
        /// 终止游戏
        /// </summary>
        public ICommand StopGameCmd { get; set; }

        /// <summary>
        /// 取消游戏命令
        /// </summary>
        public ICommand CancelGameCmd { get; set; }

        /// <summary>
        /// 复制绑定名称
        /// </summary>
        public ICommand CopyBindingNameCmd { get; set; }

        /// <summary>
        /// 发送聊天信息
        /// </summary>
        public ICommand SendChatMessageCmd { get; set; }

        /// <summary>
        /// 发送系统消息
        /// </summary>
        public ICommand SendSysMessageCmd { get; set; }

        /// <summary>
        /// 发送内部消息
        /// </summary>
        public ICommand SendInnerMessageCmd { get; set; }

        /// <summary>
        /// 回到匹配流程
        /// </summary>
        public ICommand BackToFlowCmd { get; set; }

        /// <summary>
        /// 返回到游戏主页
        /// </summary>
        public ICommand BackToStartCmd { get; set; }

        #endregion

        #region ViewBinding

        /// <summary>
        /// 游戏模式名称
        /// </summary>
        public string Name
        {
            // Fixed display name of this workspace.
            get
            {
                return "匹配游戏";
            }
        }

        /// <summary>
        /// 正在进行游戏中
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                SetProperty(ref _isPlaying , value , "IsPlaying");
            }
        }

        /// <summary>
        /// 游戏时长
        /// </summary>
        public string TotalTime
        {
            get
            {
                return _totalTime;
            }
            set
            {
                SetProperty(ref _totalTime, value, "TotalTime");
            }
        }

        /// <summary>
        /// 输入聊天内容
        /// </summary>
        public string MsgContent
        {
            get
            {
                return _msgContent;
            }
            set
            {
                SetProperty(ref _msgContent, value, "MsgContent");
            }
        }

        /// <summary>
        /// 主场分数
        /// </summary>
        public int BlueScore
        {
            get
            {
                return _blueScore;
            }
            set
            {
                SetProperty(ref _blueScore, value, "BlueScore");
            }
        }

        /// <summary>
        /// 客场分数
        /// </summary>
        public int RedScore
        {
            get
            {
                return _redScore;
            }
            set
            {
                SetProperty(ref _redScore, value, "RedScore");
            }
        }

        /// <summary>
        /// 比赛轮次
        /// </summary>
        public int TurnNumber
        {
            get
            {
                return _turnNumber;
            }
            set
            {
                SetProperty(ref _turnNumber, value, "TurnNumber");
            }
        }

        /// <summary>
        /// 游戏描述
        /// </summary>
        public string StatusDescription
        {
            get
            {
                return _statusDescription;
            }
            set
            {
                SetProperty(ref _statusDescription, value, "StatusDescription");
            }
        }

        /// <summary>
        /// 按钮是否可用
        /// </summary>
        public bool ResultBtnIsEnable
        {
            get
            {
                return _resultBtnIsEnable;
            }
            set
            {
                SetProperty(ref _resultBtnIsEnable, value, "ResultBtnIsEnable");
            }
        }

        /// <summary>
        /// 延时剩余秒数
        /// </summary>
        public int DelayTime
        {
            get
            {
                return _delayTime;
            }
            set
            {
                SetProperty(ref _delayTime, value, "DelayTime");
            }
        }

        /// <summary>
        /// 主场信息
        /// </summary>
        public PlayerProfileModel BluePlayer
        {
            get
            {
                // Created on first read so bindings never see null before match data is loaded.
                return _bluePlayer ?? (_bluePlayer = new PlayerProfileModel());
            }
            set
            {
                SetProperty(ref _bluePlayer, value, "BluePlayer");
            }
        }

        /// <summary>
        /// 客场信息
        /// </summary>
        public PlayerProfileModel RedPlayer
        {
            get
            {
                return _redPlayer ?? (_redPlayer = new PlayerProfileModel());
            }
            set
            {
                SetProperty(ref _redPlayer, value, "RedPlayer");
            }
        }
        #endregion

        #region Action

        /// <summary>
        /// Resets scores, round and status for a new match and restarts the clocks; the timers are
        /// created only when not already running.
        /// </summary>
        public void Refresh()
        {
            IsPlaying = true;
            BlueScore = 0;
            RedScore = 0;
            TurnNumber = 1;
            StatusDescription = StrPlaying;

            //初始化计时器
            StartPlayTimer();
            // Starting the countdown also disables the result buttons until it reaches zero.
            StartDelayTimer();
        }

        /// <summary>
        /// Same reset as Refresh(), plus copying players, match id and match type from matchData;
        /// matchData must not be null and both players must be set before their avatars are
        /// resolved.
        /// </summary>
        public  void  Refresh(MatchModel matchData)
        {
            IsPlaying = true;
            BlueScore = 0;
            RedScore = 0;
            TurnNumber = 1;
            StatusDescription = StrPlaying;

            _matchId = matchData.MatchId;
            BluePlayer = matchData.BluePlayer;
            RedPlayer = matchData.RedPlayer;
            // Avatars are resolved locally from each player's AvatarId after the players are
            // assigned.
            BluePlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(BluePlayer.AvatarId);
            RedPlayer.Avatars = PlayerAvatarConverter.GetAvatarByAvatarId(RedPlayer.AvatarId);
            _typeModel = matchData.SelectedType;

            //初始化计时器
            StartPlayTimer();
            StartDelayTimer();
        }

        /// <summary>
        /// 清理游戏
        /// </summary>
        public void ClearUp()
        {
            // Setting IsPlaying false first makes every push handler ignore later notifications
            // while the timers are being stopped.
            IsPlaying = false;
            BlueScore = 0;
            RedScore = 0;

            //关闭计时器
            StopDelayTimer();
            StopPlayTimer();
        }

        /// <summary>
        /// Must be called when the view model is discarded; without it the Messenger keeps
        /// delivering to this instance.
        /// </summary>
        public void Release()
        {
            ClearUp();
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// 胜利事件
        /// </summary>
        private void VictoryInvoke()
        {
            // Buttons stay disabled until a ShowGameResult reply re-enables them or a new
            // countdown finishes.
            ResultBtnIsEnable = false;
            // Announces the choice to the chat through the system-message path before posting the
            // result, so the two requests are sent independently.
            SendSysMessageCmd.Execute("选择了胜利！");
            // Posts result value 1 for this choice; DefeatInvoke posts 0 and DrawInvoke posts 2.
            // Transport errors are only logged through ExceptionAction.
            _playGameService.PostGameResultReq(_matchId, 1, ex =>
            {
                ExceptionAction(ex.Message);
            }, VictoryResp);
        }

        /// <summary>
        /// 失败事件
        /// </summary>
        private void DefeatInvoke()
        {
            ResultBtnIsEnable = false;
            SendSysMessageCmd.Execute("选择了败北！");
            _playGameService.PostGameResultReq(_matchId, 0, ex =>
            {
                ExceptionAction(ex.Message);
            }, DefeatResp);
        }

        /// <summary>
        /// 平局事件
        /// </summary>
        private void DrawInvoke()
        {
            ResultBtnIsEnable = false;
            SendSysMessageCmd.Execute("选择了平局！");
            _playGameService.PostGameResultReq(_matchId, 2, ex =>
            {
                ExceptionAction(ex.Message);
            }, DrawResp);
        }

        /// <summary>
        /// 响应胜利事件
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void VictoryResp(byte[] bytes)
        {
            // Copies the response header out of the buffer and deserializes it; on code 200
            // nothing more is done, because the final result arrives later as an
            // HsNotifyGameResultMsg push.
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                return;
            }

            // On a non-200 code the full buffer is read as an RpcError and its message is only
            // logged; the buttons stay disabled.
            var errObj = new RpcRespone<RpcError>();
            errObj.Deserialize(ref bytes);
            Loger.ErrorFormat("(Hs)Post Result Failed. {0}", errObj.Body.ErrorMsg);
        }

        /// <summary>
        /// 响应失败事件
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void DefeatResp(byte[] bytes)
        {
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                return;
            }

            var errObj = new RpcRespone<RpcError>();
            errObj.Deserialize(ref bytes);
            Loger.ErrorFormat("(Hs)Post Result Failed. {0}", errObj.Body.ErrorMsg);
        }

        /// <summary>
        /// 响应平局事件
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void DrawResp(byte[] bytes)
        {
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                return;
            }

            var errObj = new RpcRespone<RpcError>();
            errObj.Deserialize(ref bytes);
            Loger.ErrorFormat("(Hs)Post Result Failed. {0}", errObj.Body.ErrorMsg);
        }

        /// <summary>
        /// 通知游戏结果处理
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void GameResultAction(byte[] bytes)
        {
            // Ignored once the match has been cleared up, so a late result cannot change scores
            // after leaving.
            if (!IsPlaying)
            {
                return;
            }
            //拆包
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            // Only a 200 header leads to parsing the body as GameResultResp; a null body is
            // ignored without logging.
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                var result = new RpcRespone<GameResultResp>();
                result.Deserialize(ref bytes);
                if (result.Body == null)
                {
                    return;
                }
                ShowGameResult(result.Body);
            }
            else
            {
                var errObj = new RpcRespone<RpcError>();
                errObj.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Post Result Failed. {0}", errObj.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 接收聊天消息的处理
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void RecvChatMsgAction(byte[] bytes)
        {
            // Needs both an active match and an attached view, since received messages are shown
            // only through View.
            if (!IsPlaying || View == null)
            {
                return;
            }
            // Chat arrives on a shared token; ToRecvMessage returns null for message types other
            // than 0 and 3.
            var result = new RpcRespone<RecvMessage>();
            result.Deserialize(ref bytes);
            if (result.Body == null)
            {
                return;
            }
            var recMsg = result.Body;
            var recvMessage = ToRecvMessage(recMsg);
            View.ShowMessage(recvMessage);
        }

        /// <summary>
        /// 通知取消比赛的处理
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void GameCancleAction(byte[] bytes)
        {
            if (!IsPlaying)
            {
                return;
            }
            var result = new RpcRespone<CancelGameResp>();
            result.Deserialize(ref bytes);
            if (result.Body == null)
            {
                return;
            }

            // Starts from the blue player and switches to red only when the notice's From equals
            // the red player's Uid; if From matches neither, the blue player's name is shown.
            PlayerProfileModel oppPlayer = _bluePlayer;

            if (result.Body.From == _redPlayer.Uid)
            {
                oppPlayer = _redPlayer;
            }

            // When Sender is the local player, this notice answers a cancel request that this
            // client made; otherwise the opponent is asking this client.
            if (result.Body.Sender == _player.Uid)
            {
                
                // Status 1 means the opponent agreed: the match is cleared up and the view
                // switches to the game home page after the box is closed. Any other status only
                // shows a notice and play continues.
                if (result.Body.Status == 1)
                {
                    string msg = string.Format("您的对手“{0}”已同意取消本局比赛，点击确认后比赛将会取消，金币将会被返还。",
                        oppPlayer.BindingName);
                    // Push handlers may run off the UI thread, so message boxes and workspace
                    // changes are queued to the WPF dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       ClearUp();
                       MetroMessageBox.Show("取消比赛", msg, MetroMessageBoxButton.Ok,
                           MetroMessageBoxDefaultButton.Ok);
                       Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                   }));
                 
                }
                else
                {
                    string msg = string.Format("您的对手“{0}”不同意取消本局比赛，比赛将继续。", oppPlayer.BindingName);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MetroMessageBox.Show("取消比赛", msg, MetroMessageBoxButton.Ok,
                            MetroMessageBoxDefaultButton.Ok);
                    }));
                }
            }
            else
            {
                // The opponent asked to cancel; the answer is sent back with CancelGameReq, 1 to
                // agree and 0 to refuse.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    string msg = string.Format("您的对手“{0}”要求取消本局比赛，点击确认后比赛将会取消，金币将会被返还，确认取消比赛吗？",
                        oppPlayer.BindingName);
                    MetroMessageBoxResult result1 = MetroMessageBox.Show("取消比赛", msg, MetroMessageBoxButton.YesNo);

                    // The match is cleared up and the page is switched before the agreement is
                    // sent; the reply only logs on failure, because ClearUp has already run.
                    if (result1 == MetroMessageBoxResult.OK)
                    {
                        ClearUp();
                        Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                        _playGameService.CancelGameReq(_matchId, 1, ex =>
                        {
                            ExceptionAction(ex.Message);
                        }, CancelGameResp);
                    }
                    else
                    {
                        // Refusing leaves the match running and just tells the server.
                        _playGameService.CancelGameReq(_matchId, 0, ex =>
                        {
                            ExceptionAction(ex.Message);
                        }, CancelGameResp);
                    }
                }));
            }
        }

        /// <summary>
        /// 游戏结束信息处理
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void GameOverAction(byte[] bytes)
        {
            if (!IsPlaying)
            {
                return;
            }
            // The payload is not read; any game-over push ends the match.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClearUp();
                // The notice box is queued as a second dispatcher item, so ClearUp has already
                // stopped the timers before the box blocks the UI.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show("结束比赛", "由于用户对方已经放弃了本场比赛，比赛不能正常进行，现已被终止，您消耗的金币已经返还到您的账户上。",
                        MetroMessageBoxButton.Ok,
                        MetroMessageBoxDefaultButton.Ok);
                    Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
                }));
            }));
        }

        /// <summary>
        /// 启动弹窗助手
        /// </summary>
        private void HelperInvoke()
        {
        }

        /// <summary>
        /// 返回到匹配流程
        /// </summary>
        private void BackToFlowInvoke()
        {
            // Stops the timers before asking the host to show the matching-flow page.
            ClearUp();
            Messenger.Default.Send("匹配流程", "HsChangeWorkSpace");
        }

        /// <summary>
        /// 回到游戏主页
        /// </summary>
        private void BackToStartInvoke()
        {
            // Stops the timers before asking the host to show the game home page.
            ClearUp();
            Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
        }

        /// <summary>
        /// 终止游戏
        /// </summary>
        private void StopGameInvoke()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Cancel is the default button; only an explicit OK sends the forfeit request.
                MetroMessageBoxResult result = MetroMessageBox.Show("返回游戏库", "点击确定将会放弃本局比赛，同时因为您的离开影响了其他玩家的游戏，为创造更公平的游戏环境，您将会受到平台的处罚，确定要放弃吗？", MetroMessageBoxButton.OkCancel, MetroMessageBoxDefaultButton.Cancel);
                // The match is left only in StopGameResp after a 200 reply, so a failed forfeit
                // request keeps the player in the match.
                if (result == MetroMessageBoxResult.OK)
                {
                    //发送终止游戏消息
                    _playGameService.StopGameReq(_matchId, ex =>
                    {
                        ExceptionAction(ex.Message);
                    }, StopGameResp);
                }
            }));
        }

        /// <summary>
        /// 取消比赛
        /// </summary>
        private void CancelGameInvoke()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Only sends a request; the match ends later, when a cancel notice with Status 1
                // comes back through GameCancleAction.
                MetroMessageBoxResult result = MetroMessageBox.Show("取消比赛", "点击确定则申请取消比赛，对方同意后，比赛将会结束，消耗金币将被返还，对方不同意则比赛继续。", MetroMessageBoxButton.OkCancel, MetroMessageBoxDefaultButton.Cancel);
                if (result == MetroMessageBoxResult.OK)
                {
                    //发送取消比赛消息
                    _playGameService.CancelGameReq(_matchId, 1, ex =>
                    {
                        ExceptionAction(ex.Message);
                    }, CancelGameResp);
                }
            }));
        }

        /// <summary>
        /// 发送聊天消息
        /// </summary>
        private void SendChatMessageInvoke()
        {
            //空消息不发送
            if (string.IsNullOrEmpty(MsgContent))
            {
                // Null or empty input is ignored; whitespace-only text is still sent.
                return;
            }

            //发送聊天消息
            _sentContent = MsgContent;
            // Sent with message type 3, one of the two types ToRecvMessage accepts; the text is
            // shown only after SendMessageResp gets a 200 reply.
            _playGameService.SendMessageReq(_matchId, 3, MsgContent, ex =>
            {
                ExceptionAction(ex.Message);
            }, SendMessageResp);
        }

        /// <summary>
        /// 发送系统消息
        /// </summary>
        private void SendSysMessageInvoke(string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            // Stored before sending so SendSysMessageResp can echo it; a second call before the
            // first reply overwrites it, and both replies then echo the newer text.
            _sysContent = msg;
            //发送系统消息
            _playGameService.SendMessageReq(_matchId, 3, msg, ex =>
            {
                ExceptionAction(ex.Message);
            }, SendSysMessageResp);
        }

        /// <summary>
        /// 显示系统消息内容
        /// </summary>
        /// <param name="content"></param>
        private void SendInnerMessageInvoke(string content)
        {
            if (View == null || string.IsNullOrEmpty(content))
            {
                return;
            }
            // Shown only locally in red under the system role; nothing is sent to the server.
            var message = new MessageModel
            {
                RoleName = StrSysRole,
                From = string.Empty,
                Content = content,
                TextColor = System.Windows.Media.Colors.Red
            };
            View.ShowMessage(message);
        }
  
        /// <summary>
        /// 请求结束游戏的响应
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void StopGameResp(byte[] bytes)
        {
            //拆包
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            // Only a confirmed forfeit clears up the match and returns to the game home page.
            if (header.Code == 200)
            {
                ClearUp();
                Messenger.Default.Send("游戏主页", "HsChangeWorkSpace");
            }
            else
            {
                var errObj = new RpcRespone<RpcError>();
                errObj.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)End Game Failed. {0}", errObj.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 请求取消比赛的响应
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void CancelGameResp(byte[] bytes)
        {
            //拆包
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            // Success needs no action here; the outcome of a cancel request comes through
            // GameCancleAction.
            if (header.Code == 200)
            {
                return;
            }

            var errObj = new RpcRespone<RpcError>();
            errObj.Deserialize(ref bytes);
            Loger.ErrorFormat("(Hs)Cancel Game Failed. {0}", errObj.Body.ErrorMsg);
        }

        /// <summary>
        /// 回应发送聊天消息
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void SendMessageResp(byte[] bytes)
        {
            //拆包
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                // The own message is echoed only after the server confirms it, labelled by the
                // local player's side.
                var revMsg = CreateChatMsg(_player.Uid, _sentContent);
                if (View != null)
                {
                    View.ShowMessage(revMsg);
                    // Clears the input box only if it still holds the sent text; for example, if
                    // "hi" was sent and the box was edited to "hi there" before the reply, the
                    // edit is kept.
                    if (MsgContent == _sentContent) MsgContent = string.Empty;
                }
            }
            else
            {
                var errObj = new RpcRespone<RpcError>();
                errObj.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Send Message Failed. {0}", errObj.Body.ErrorMsg);
            }
        }


        /// <summary>
        /// 回应发送系统消息
        /// </summary>
        /// <param name="bytes">字节数组</param>
        private void SendSysMessageResp(byte[] bytes)
        {
            //拆包
            byte[] headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                // System announcements are labelled with the local player's side, as ordinary chat
                // is.
                var revMsg = CreateChatMsg(_player.Uid, _sysContent);
                if (View != null)
                {
                    View.ShowMessage(revMsg);
                    // Cleared only when a view is attached; without a view the text stays until
                    // the next system message replaces it.
                    _sysContent = string.Empty;
                }
            }
            else
            {
                var errObj = new RpcRespone<RpcError>();
                errObj.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hs)Send Message Failed. {0}", errObj.Body.ErrorMsg);
            }
        }

        #endregion

        /// <summary>
        /// 启动游戏计时器
        /// </summary>
        private void StartPlayTimer()
        {
            // Resets the clock text to "00:00:00" on every Refresh even when the timer is already
            // running.
            _startTime = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            TotalTime = _startTime.ToString("HH:mm:ss");
            if (_gameTimer == null)
            {
                // A due time of 0 fires the first tick at once, so the clock shows 00:00:01 almost
                // immediately and then advances each second; after 3725 ticks it reads 01:02:05.
                _gameTimer = new System.Threading.Timer(GameTimerOnTick, null, 0, 1000);
            }
        }
        /// <summary>
        /// 停止游戏计时器
        /// </summary>
        private void StopPlayTimer()
        {
            if (_gameTimer != null)
            {
                // Disposing stops further ticks; clearing the field lets the next StartPlayTimer
                // create a new timer.
                _gameTimer.Dispose();
                _gameTimer = null;
            }
        }

        /// <summary>
        /// 游戏时间定时器
        /// </summary>
        /// <param name="obj"></param>
        private void GameTimerOnTick(object obj)
        {
            // The tick runs on a thread-pool thread, so the time is advanced and the bound
            // property set on the UI thread; Invoke blocks the timer thread until this is done.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _startTime = _startTime.AddSeconds(1);
                // Only the time of day is formatted, so after 86400 seconds the text wraps back to
                // 00:00:00.
                TotalTime = _startTime.ToString("HH:mm:ss");
            }));
        }

        /// <summary>
        /// 启动计时器
        /// </summary>
        private void StartDelayTimer()
        {
            // Restarts the countdown at 180 even if a timer is still running; the existing timer
            // just keeps decrementing the new value.
            DelayTime = DelayTotalTime;
            if (_delayTimer == null)
            {
                _delayTimer = new System.Threading.Timer(DelayTimerOnTick, null, 0, 1000);
            }
            // Buttons are disabled after the timer is created; since the first tick fires at once,
            // DelayTime reads 179 almost immediately and reaches 0 about 179 seconds later.
            ResultBtnIsEnable = false;
        }

        /// <summary>
        /// 延时计时器
        /// </summary>
        /// <param name="obj"></param>
        private void DelayTimerOnTick(object obj)
        {
            DelayTime = DelayTime - 1;
            // Exactly zero triggers enabling and stopping; after that no tick remains to push it
            // negative.
            if (DelayTime == 0)
            {
                ResultBtnIsEnable = true;
                StopDelayTimer();
            }
        }

        /// <summary>
        /// 关闭计时器
        /// </summary>
        private void StopDelayTimer()
        {
            // Exchange takes the timer out atomically, so when the tick callback and ClearUp both
            // call this, only one of them disposes it.
            var delayTimer = System.Threading.Interlocked.Exchange(ref _delayTimer, null);
            if (delayTimer != null)
            {
                delayTimer.Dispose();
            }
        }

        /// <summary>
        /// 将接收IM消息转换 为展示消息
        /// </summary>
        /// <param name="msg">接收Im消息</param>
        private MessageModel ToRecvMessage(RecvMessage msg)
        {
            // Only message types 3 and 0 are turned into a display message; any other type returns
            // null.
            MessageModel recvMessage = null;
            //类型为跨服聊天
            if (msg.MsgType == 3 || msg.MsgType == 0)
            {
                recvMessage = CreateChatMsg(msg.From, msg.Text);
            }
            return recvMessage;
        }

        /// <summary>
        /// 将消息转换为展示消息
        /// </summary>
        /// <param name="uid">用户ID</param>
        /// <param name="content">展示内容</param>
        private MessageModel CreateChatMsg(long uid, string content)
        {
            // Sender is matched against the blue player (yellow), then the red player (deep sky
            // blue); any other id, including unknown senders, is shown in red as the system role.
            if (_bluePlayer.Uid == uid)
            {
                return new MessageModel
                {
                    RoleName = StrBlueRole,
                    From = _bluePlayer.PlayerName,
                    Content = content,
                    TextColor = System.Windows.Media.Colors.Yellow
                };
            }
            if (_redPlayer.Uid == uid)
            {
                return new MessageModel
                {
                    RoleName = StrRedRole,
                    From = _redPlayer.PlayerName,
                    Content = content,
                    TextColor = System.Windows.Media.Colors.DeepSkyBlue
                };
            }
            return new MessageModel
            {
                RoleName = StrSysRole,
                From = string.Empty,
                Content = content,
                TextColor = System.Windows.Media.Colors.Red
            };
        }

         #region Game Result

        /// <summary>
        /// 处理游戏结果
        /// </summary>
        /// <param name="result">游戏结果</param>
        private void ShowGameResult(GameResultResp result)
        {
            // A result reported as not valid means the two players' choices disagree: an error
            // sound plays, a chat notice is added and the buttons come back after the box is
            // closed, so both can choose again.
            if (!result.IsValid)
            {
                AppSounds.Error.Play();
                SendInnerMessageCmd.Execute("比赛结果不一致，需要重新确认。");
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MetroMessageBox.Show("比赛结果", "您和对手选择的比赛结果不一致，点击确定后将再次确认比赛结果。", MetroMessageBoxButton.Ok, MetroMessageBoxDefaultButton.Ok);
                            ResultBtnIsEnable = true;
                        })
                    );
            }
            else
            {
                try
                {
                    // GameScore is read as "blue:red"; extra parts are ignored, a missing score
                    // gives nulls that Convert.ToInt32 turns into 0, and non-numeric text throws
                    // into the catch below.
                    var scores = GetGameScore(result);
                    BlueScore = Convert.ToInt32(scores[0]);
                    RedScore = Convert.ToInt32(scores[1]);
                    // The status and both chat notices are built before the round number changes,
                    // so they name the round that just ended.
                    StatusDescription = GetStatusDescrption(result);

                    SendInnerMessageCmd.Execute(GetGameDescription(result));
                    SendInnerMessageCmd.Execute(GetResultDescription(result));
                    // Only for matches without a gold bet: the new free-gold balance is sent on
                    // two channels, the in-module Messenger and the app-wide MessageManager.
                    if (_typeModel != null && _typeModel.BetGold <= 0)
                    {
                        Messenger.Default.Send((Int64)result.Gold, "UpdateHsFreeGold");
                        MessageManager.SendMessage("UpdateFreeGold", (Int64)result.Gold);
                    }

                    // A finished match stops the timers and resets the local player's status id to
                    // 0; otherwise the next round starts with a fresh countdown.
                    if (result.IsGameOver)
                    {
                        ClearUp();
                        _player.Status.Id = 0;
                    }
                    else
                    {
                        // StartDelayTimer disables the buttons again even though
                        // GetGameDescription enabled them, so the next choice waits for the
                        // countdown.
                        TurnNumber += 1;
                        StartDelayTimer();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while applying the result, such as a malformed score, is shown
                    // in a message box and leaves the remaining state as it was.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MetroMessageBox.Show("比赛结果", ex.Message, MetroMessageBoxButton.Ok, MetroMessageBoxDefaultButton.Ok);
                        })
                    );
                }
            }
        }

        /// <summary>
        /// 获取游戏分数
        /// </summary>
        /// <param name="result">游戏结果</param>
        /// <returns></returns>
        private string[] GetGameScore(GameResultResp result)
        {
            var gameScore = result.GameScore;
            // A score without a colon, or an empty one, falls through to two null entries rather
            // than throwing.
            if (!string.IsNullOrEmpty(gameScore) && gameScore.Contains(":"))
            {
                return gameScore.Split(':');
            }
            return new string[2];
        }

        /// <summary>
        /// 获取状态描述
        /// </summary>
        /// <param name="result">游戏结果</param>
        /// <returns></returns>
        private string GetStatusDescrption(GameResultResp result)
        {
            // A non-final result always reads as still playing; for a final one, a tie wins over
            // the winner and loser checks.
            if (result.IsGameOver)
            {
                if (result.IsTied)
                {
                    return StrDraw;
                }
                if (_player.Uid == result.Winner)
                {
                    return StrVictory;
                }
                if (_player.Uid == result.Loser)
                {
                    return StrDefeat;
                }
            }
            // Also reached when the match is over but the local player is neither winner nor
            // loser.
            return StrPlaying;
        }

        /// <summary>
        /// 获取当前游戏状态描述
        /// </summary>
        /// <param name="result">游戏结果</param>
        private string GetGameDescription(GameResultResp result)
        {
            string msg;
            // Intermediate rounds also re-enable the result buttons here, before ShowGameResult
            // restarts the countdown.
            if (!result.IsGameOver)
            {
                msg = string.Format("第{0}场次比赛已经结束，请主场玩家再次在炉石战网中邀请客场玩家进入标准模式，开始下一轮比赛。", TurnNumber);
                ResultBtnIsEnable = true;
            }
            else
            {
                // A tie is detected here by equal winner and loser ids, not by IsTied as in
                // GetStatusDescrption.
                if (result.Winner == result.Loser)
                {
                    msg = string.Format("第{0}场次比赛已经结束, 本次比赛为平局。", TurnNumber);
                }
                else
                {
                    var winner = "";
                    // The winner's name is blue's when the ids match; any other winner id is
                    // reported with red's name.
                    if (_bluePlayer.Uid == result.Winner)
                    {
                        winner = _bluePlayer.PlayerName;
                    }
                    else
                    {
                        winner = _redPlayer.PlayerName;
                    }
                    msg = string.Format("第{0}场次比赛已经结束, 本次比赛已经结束，胜利的玩家为：{1}。", TurnNumber, winner);
                }
            }
            return msg;
        }

        /// <summary>
        /// 获取本轮比赛的详情
        /// </summary>
        /// <param name="result">游戏结果</param>
        private string GetResultDescription(GameResultResp result)
        {
            string msg = string.Empty;
            // Winners get a "+" before the gold value; for the loser the prefix is dropped so the
            // sign comes from the value itself, for example Gold 50 shows "+50" for the winner and
            // "50" for the loser.
            var sysPrefix = "+";
            //判断是否为失败玩家，并拼写奖励
            if (_player.Uid == result.Loser)
            {
                sysPrefix = string.Empty;
            }
            // Rewards are reported only for a final result addressed to the local player;
            // otherwise the empty string is returned and SendInnerMessageInvoke skips it.
            if (result.IsGameOver && _player.Uid == result.Uid)
            {
                msg = string.Format("经验：+{0}、金币：{1}{2}、积分：+{3}。", result.ExperienceValue,sysPrefix,result.Gold, result.GamePoint);
            }
            return msg;
        }
        #endregion

        /// <summary>
        /// 复制绑定名称
        /// </summary>
        private void CopyBindingNameInvoke(string str)
        {
            try
            {
                // Clipboard errors, such as the clipboard being held by another process, are
                // swallowed, so a failed copy has no visible effect.
                Clipboard.SetText(str);
            }
            catch (System.Exception)
            {
            	
            }
        }

        #region PrivateHelper

        private void ExceptionAction(string msg)
        {
            // Request failures are only logged; no state is rolled back and nothing is shown to
            // the user.
            Loger.ErrorFormat("(Hs)Match Playing Request Failed. {0}", msg);
        }
        #endregion
    }
}
