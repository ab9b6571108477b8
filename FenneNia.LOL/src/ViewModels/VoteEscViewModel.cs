/*
 * Drives the post-match screen. When a LolOpenView message names VoteEscView, it fills both team
 * lists from UserInfo, works out each team's average and top points, and starts a 180-second
 * countdown shown in the two button labels. A one-second DispatcherTimer counts down and sets
 * EscGame and Vote back to true when the count runs out. The timer stops once a process with the
 * game's name is found. Voting and leaving both go through IVoteEscService.ReportGameStart; those
 * replies and MatchConfirmMsg pushes arrive as raw bytes, and player status changes are applied on
 * the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Entity.Queue;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Models;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Presentation;
using FenneNia.Infrastructure.Regions;
using FenneNia.LOL.Common;
using FenneNia.LOL.Faces;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.LOL.Views.MessagesView;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Utils;

namespace FenneNia.LOL.ViewModels
{
    public class VoteEscViewModel : LoLViewModelBase
    {
        private string _myMatchId;
        /// <summary>
        /// Holds display text rather than the bare id, because DateInit stores the id with its
        /// label prefix.
        /// </summary>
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

        /// <summary>
        /// False while the countdown runs and after the game process is found; true before any view
        /// opens and again when the countdown reaches zero. Vote follows the same pattern, and a
        /// successful vote also clears it.
        /// </summary>
        private bool _myEscGame;
        public bool EscGame
        {
            get { return _myEscGame; }
            set
            {
                if (_myEscGame == value) return;
                _myEscGame = value;
                OnPropertyChanged(() => EscGame);
            }
        }

        private bool _myVote;
        public bool Vote
        {
            get { return _myVote; }
            set
            {
                if (_myVote == value) return;
                _myVote = value;
                OnPropertyChanged(() => Vote);
            }
        }

        private string _myGamePlayerAverage;
        public string GamePlayerAverage
        {
            get { return _myGamePlayerAverage; }
            set
            {
                if (_myGamePlayerAverage == value) return;
                _myGamePlayerAverage = value;
                OnPropertyChanged(() => GamePlayerAverage);
            }
        }

        private string _myGamePlayerTopName;
        public string GamePlayerTopName
        {
            get { return _myGamePlayerTopName; }
            set
            {
                if (_myGamePlayerTopName == value) return;
                _myGamePlayerTopName = value;
                OnPropertyChanged(() => GamePlayerTopName);
            }
        }

        /// <summary>
        /// Highest points found so far in the left team, and also the value a later player must
        /// beat in DateInit.
        /// </summary>
        private int _myGamePlayerTopNumber;
        public int GamePlayerTopNumber
        {
            get { return _myGamePlayerTopNumber; }
            set
            {
                if (_myGamePlayerTopNumber == value) return;
                _myGamePlayerTopNumber = value;
                OnPropertyChanged(() => GamePlayerTopNumber);
            }
        }

        private string _myEnemyGamePlayerAverage;
        public string EnemyGamePlayerAverage
        {
            get { return _myEnemyGamePlayerAverage; }
            set
            {
                if (_myEnemyGamePlayerAverage == value) return;
                _myEnemyGamePlayerAverage = value;
                OnPropertyChanged(() => EnemyGamePlayerAverage);
            }
        }

        private string _myEnemyGamePlayerTopName;
        public string EnemyGamePlayerTopName
        {
            get { return _myEnemyGamePlayerTopName; }
            set
            {
                if (_myEnemyGamePlayerTopName == value) return;
                _myEnemyGamePlayerTopName = value;
                OnPropertyChanged(() => EnemyGamePlayerTopName);
            }
        }

        private int _myEnemyGamePlayerNumber;
        public int EnemyGamePlayerNumber
        {
            get { return _myEnemyGamePlayerNumber; }
            set
            {
                if (_myEnemyGamePlayerNumber == value) return;
                _myEnemyGamePlayerNumber = value;
                OnPropertyChanged(() => EnemyGamePlayerNumber);
            }
        }

        /// <summary>
        /// Remaining countdown seconds kept as a string. Null or empty means no countdown, and the
        /// tick checks this before parsing.
        /// </summary>
        private string _myLabTimeSpan;
        public string LabTimeSpan
        {
            get
            {
                return _myLabTimeSpan;
            }
            set
            {
                if (_myLabTimeSpan == value)
                    return;

                _myLabTimeSpan = value;
                OnPropertyChanged(() => LabTimeSpan);
            }
        }

        private string _myEscGameContent;
        public string EscGameContent
        {
            get
            {
                return _myEscGameContent;
            }
            set
            {
                if (_myEscGameContent == value)
                    return;
                _myEscGameContent = value;
                OnPropertyChanged(() => EscGameContent);
            }
        }

        private string _myVoteContent;
        public string VoteContent
        {
            get
            {
                return _myVoteContent;
            }
            set
            {
                if (_myVoteContent == value)
                    return;
                _myVoteContent = value;
                OnPropertyChanged(() => VoteContent);
            }
        }

        /// <summary>
        /// Created once in the constructor. It is stopped when the game process appears and
        /// restarted by DateInit.
        /// </summary>
        private DispatcherTimer _Timer;
        private IVoteEscService _Iservice;

        #region "Command"
        private ICommand _escGameCommand;
        public ICommand EscGameCommand
        {
            get
            {
                if (_escGameCommand == null)
                    _escGameCommand = new RelayCommand(() => EscGameCommandCallback());
                return _escGameCommand;
            }
        }

        private ICommand _voteCommand;
        public ICommand VoteCommand
        {
            get
            {
                if (_voteCommand == null)
                    _voteCommand = new RelayCommand(() => VoteCommandCallback());
                return _voteCommand;
            }
        }

        private ICommand _goEscGameCommand;
        public ICommand GoEscGameCommand
        {
            get
            {
                // Sends report type 3, and GoEscGameCommandCallback handles the reply.
                if (_goEscGameCommand == null)
                    _goEscGameCommand = new RelayCommand(() => _Iservice.ReportGameStart(GoEscGameCommandCallback, 3));
                return _goEscGameCommand;
            }
        }
        #endregion

        public VoteEscViewModel()
        {
            _Iservice = new VoteEscService();
            EscGame = true;
            Vote = true;
            // Both subscriptions last for this object's lifetime. LolOpenView is also the channel
            // that GoEscGameCommandCallback sends on to switch views.
            MessageManager.HandleMessage<byte[]>("MatchConfirmMsg", MatchConfirmCallback);
            MessageManager.HandleMessage<string>("LolOpenView", OpenViewCallback);

            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer = null;
            }
            _Timer = new DispatcherTimer();
            _Timer.Interval = new TimeSpan(0, 0, 0, 1);
            // Each tick does two independent things: it advances the countdown if one is active,
            // then it polls for the game process.
            _Timer.Tick += (s, e) =>
            {
                // Example: "180" becomes "179", and both labels show "(179s)". When "1" becomes
                // "0", the block below resets the flags and labels and clears the countdown. The
                // timer keeps running only to poll the process.
                if (LabTimeSpan != null && !LabTimeSpan.Equals(""))
                {
                    LabTimeSpan = (int.Parse(LabTimeSpan) - 1).ToString();
                    EscGameContent = "返回游戏库(" + LabTimeSpan + "s)";
                    VoteContent = "投票重开(" + LabTimeSpan + "s)";

                    if (int.Parse(LabTimeSpan) <= 0)
                    {
                        EscGame = true;
                        Vote = true;
                        LabTimeSpan = "";
                        EscGameContent = "返回游戏库";
                        VoteContent = "投票重开";
                    }
                }

                // Any process with that name counts. Both flags go false, the labels lose their
                // seconds, and the timer stops until DateInit starts it again.
                var process = Process.GetProcessesByName(UserInfo.LOLGameProcessName);
                if (process.Length == 0) { }
                else
                {
                    EscGame = false;
                    Vote = false;
                    EscGameContent = "返回游戏库";
                    VoteContent = "投票重开";
                    _Timer.Stop();
                }
            };
            _Timer.Start();
        }

        /// <summary>
        /// 作用:处理视图加载后数据显示
        /// </summary>
        /// <param name="viewModel"></param>
        private void OpenViewCallback(string viewModel)
        {
            // Other view names on the shared LolOpenView channel are ignored.
            switch (viewModel)
            {
                case "VoteEscView":
                    {
                        DateInit();
                        break;
                    }
            }
        }

        /// <summary>
        /// LOL投票重开界面数据初始化
        /// </summary>
        private void DateInit()
        {
            // Resets every label and list, so opening the view again starts a fresh screen.
            EscGameContent = "返回游戏库";
            VoteContent = "投票重开";

            MatchId = "比赛ID:" + UserInfo.MatchId;

            // New collections replace the old ones rather than being cleared.
            GamePlayer = new ObservableCollection<QueueModel>();
            EnemyGamePlayer = new ObservableCollection<QueueModel>();
            EscGame = false;
            Vote = false;
            // Starts the countdown at 180 seconds. Both flags stay false until it ends or the game
            // starts.
            LabTimeSpan = "180";
            GamePlayerTopName = EnemyGamePlayerTopName = null;
            GamePlayerTopNumber = EnemyGamePlayerNumber = 0;

            // With no players, the method returns here, so the team figures are not computed and
            // the timer is not restarted.
            if (UserInfo.GamePlayers == null) return;
            foreach (var model in UserInfo.GamePlayers)
            {
                // Players whose team matches neither TeamLeft nor TeamRight are left out of both
                // lists.
                if (model.Team == UserInfo.TeamLeft) GamePlayer.Add(model);
                else if (model.Team == UserInfo.TeamRight) EnemyGamePlayer.Add(model);
            }
            var averageGamePlayer = 0;
            foreach (var model in GamePlayer)
            {
                // The comparison is strictly greater, so on a tie the earlier player keeps the top
                // spot.
                if (model.GamePoint > GamePlayerTopNumber)
                {
                    GamePlayerTopName = model.UserName;
                    GamePlayerTopNumber = model.GamePoint;
                }
                averageGamePlayer = averageGamePlayer + model.GamePoint;
            }
            // Integer division truncates before one is added. Example: points 10, 20 and 31 sum to
            // 61, 61 / 3 = 20, and the label shows "21".
            GamePlayerAverage = (averageGamePlayer / Math.Max(GamePlayer.Count, 1) + 1).ToString();

            var averageEnemyGamePlayer = 0;
            foreach (var model in EnemyGamePlayer)
            {
                if (model.GamePoint > EnemyGamePlayerNumber)
                {
                    EnemyGamePlayerTopName = model.UserName;
                    EnemyGamePlayerNumber = model.GamePoint;
                }
                averageEnemyGamePlayer = averageEnemyGamePlayer + model.GamePoint;
            }
            EnemyGamePlayerAverage = (averageEnemyGamePlayer / Math.Max(EnemyGamePlayer.Count, 1) + 1).ToString();

            _Timer.Start();
        }

        #region "投票重开"
        private void ReportGameStartCallback(byte[] bytes)
        {
            // Only a fixed slice of the buffer is decoded into the header. The full buffer is
            // decoded again below when the error body is needed.
            var readBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref readBytes);

            switch (header.Code)
            {
                case 200:
                    // Updates to flags and player rows go through the dispatcher so they run on
                    // the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Vote = false;
                        // The current user is looked up in both teams, and whichever list holds
                        // them is marked TerminalGame.
                        var currentLeftPlayer = GamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                        if (currentLeftPlayer != null) currentLeftPlayer.Status = MatchConfirmPlayerBodyType.TerminalGame;
                        var currentRightPlayer = EnemyGamePlayer.FirstOrDefault(item => item.UserId == UserInfo.Uid);
                        if (currentRightPlayer != null) currentRightPlayer.Status = MatchConfirmPlayerBodyType.TerminalGame;
                    });
                    break;
                // Any code other than 200 puts the server's error message into ResDescription.
                default:
                    var packet = new RpcRespone<RpcError>();
                    packet.Deserialize(ref bytes);
                    ResDescription = packet.Body.ErrorMsg;
                    break;
            }
        }
        #endregion

        #region "退出游戏"
        private void GoEscGameCommandCallback(byte[] bytes)
        {
            var readBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref readBytes);

            switch (header.Code)
            {
                case 200:
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        EscGame = false;
                        // On success, asks for NewMatchingView over the same LolOpenView channel
                        // this class listens on.
                        MessageManager.SendMessage("LolOpenView", "NewMatchingView");
                    });
                    break;
                default:
                    var packet = new RpcRespone<RpcError>();
                    packet.Deserialize(ref bytes);
                    ResDescription = packet.Body.ErrorMsg;
                    break;
            }
        }
        #endregion

        #region "返回游戏库"
        private void EscGameCommandCallback()
        {
            // The dialog shares this instance as its DataContext, so its bindings reach these
            // properties and commands. ShowDialog blocks until the dialog closes.
            var window = new SignOutView();
            window.DataContext = this;
            window.Owner = Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }
        #endregion

        #region "投票重开"
        private void VoteCommandCallback()
        {
            // Sends report type 2. ReportGameStartCallback applies the reply.
            _Iservice.ReportGameStart(ReportGameStartCallback, 2);
        }

        private void MatchConfirmCallback(byte[] bytes)
        {
            var readBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref readBytes);
            switch (header.Code)
            {
                case 200:
                    var packet = new RpcRespone<MatchConfirmResp>();
                    packet.Deserialize(ref bytes);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Only body types 1 and 2 change a status. The player with the matching
                        // Uid is updated in whichever team holds them, and other types are
                        // ignored.
                        if (packet.Body.Type == 1 || packet.Body.Type == 2)
                        {
                            var currentLeftPlayer = GamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                            if (currentLeftPlayer != null) currentLeftPlayer.Status = packet.Body.Status;
                            var currentRightPlayer = EnemyGamePlayer.FirstOrDefault(item => item.UserId == packet.Body.Uid);
                            if (currentRightPlayer != null) currentRightPlayer.Status = packet.Body.Status;
                        }
                    });
                    break;

                default:
                    var packetError = new RpcRespone<RpcError>();
                    packetError.Deserialize(ref bytes);
                    ResDescription = packetError.Body.ErrorMsg;
                    break;
            }
        }
        #endregion
    }
}
