/*
 * Shows the details of one finished match: it requests the record for RaceData.RoundId, decodes
 * the reply, and on the UI thread fills the result, date, time, duration, kill, gold and
 * dragon/baron fields plus two player lists split by team. Setting MyTeamWin also sets the result
 * text and both team colors through UpdateDataByMyTeamStatus. Loading only ever appends players,
 * so Refresh and the back command call Release first, which blanks every field and empties both
 * lists. The back command then sends "我的比赛" over Messenger to switch workspaces.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.NetCore.Packet;
using FenneNia.Domain.Entity;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Services;
using FenneNia.Resources;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 我的比赛 - 比赛记录详情
    /// </summary>
    public class RaceReportDetailsViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// Result colors for this view; UpdateDataByMyTeamStatus gives one to each team, so the two
        /// teams always show opposite colors.
        /// </summary>
        public const string WinnerColor = "#98D607";
        public const string LoserColor = "#E03B13";

        /// <summary>
        /// Created in the constructor rather than passed in; every load goes through this instance
        /// with an error callback and a success callback.
        /// </summary>
        private readonly IMyRaceService _myRaceService;
        private ObservableCollection<PlayerTeamModel> _myGamePlayer;
        private ObservableCollection<PlayerTeamModel> _enemyGamePlayer;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public RaceReportDetailsViewModel()
        {
            _myRaceService = new MyRaceService();
            RetrunMyRaceViewCommand = new RelayCommand(RetrunMyRaceViewInvoke);
        }

        /// <summary>
        /// 我的队伍Id
        /// </summary>
        public int MyTeamId { get; set; }

        private string _raceResult;
        /// <summary>
        /// 胜负 - 如：胜利 or 失败
        /// </summary>
        public string RaceResult
        {
            get { return _raceResult; }
            set
            {
                _raceResult = value;
                OnPropertyChanged(() => RaceResult);
            }
        }

        private string _raceDate;
        /// <summary>
        /// 比赛日期
        /// </summary>
        public string RaceDate
        {
            get { return _raceDate; }
            set
            {
                _raceDate = value;
                OnPropertyChanged(() => RaceDate);
            }
        }

        private int _raceType;
        /// <summary>
        /// 比赛类型
        /// </summary>
        public int RaceType
        {
            get { return _raceType; }
            set
            {
                _raceType = value;
                OnPropertyChanged(() => RaceType);
            }
        }

        private string _raceTypeName;
        /// <summary>
        /// 比赛类型名
        /// </summary>
        public string RaceTypeName
        {
            get { return _raceTypeName; }
            set
            {
                _raceTypeName = value;
                OnPropertyChanged(() => RaceTypeName);
            }
        }

        private string _startTime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime 
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                OnPropertyChanged(() => StartTime);
            }
        }

        private string _headCount;
        /// <summary>
        /// 人头
        /// </summary>
        public string HeadCount
        {
            get { return _headCount; }
            set
            {
                _headCount = value;
                OnPropertyChanged(() => HeadCount);
            }
        }

        private string _costTime;
        /// <summary>
        /// 耗时，如：10分钟
        /// </summary>
        public string CostTime
        {
            get { return _costTime; }
            set
            {
                _costTime = value;
                OnPropertyChanged(() => CostTime);
            }
        }

        private string _money;
        /// <summary>
        /// 经济值 - 拿到的总钱数
        /// </summary>
        public string Money
        {
            get { return _money; }
            set
            {
                _money = value;
                OnPropertyChanged(() => Money);
            }
        }

        private string _myKills;
        /// <summary>
        /// 我方击杀小龙(大龙)数
        /// </summary>
        public string MyKills
        {
            get { return _myKills; }
            set
            {
                _myKills = value;
                OnPropertyChanged(() => MyKills);
            }
        }

        private string _enemyKills;
        /// <summary>
        /// 敌方击杀小龙(大龙)数
        /// </summary>
        public string EnemyKills
        {
            get { return _enemyKills; }
            set
            {
                _enemyKills = value;
                OnPropertyChanged(() => EnemyKills);
            }
        }
        
        private bool _myTeamWin;
        /// <summary>
        /// 我的队伍胜利
        /// </summary>
        public bool MyTeamWin
        {
            get { return _myTeamWin; }
            set
            {
                _myTeamWin = value;
                OnPropertyChanged(() => MyTeamWin);

                // Runs on every assignment, even when the value is unchanged, so setting MyTeamWin
                // always rewrites RaceResult, MyTeamColor and EnemyTeamColor from the current
                // flag.
                UpdateDataByMyTeamStatus();
            }
        }

        private string _myTeamColor;
        /// <summary>
        /// 我的队伍颜色
        /// </summary>
        public string MyTeamColor
        {
            get { return _myTeamColor; }
            set
            {
                _myTeamColor = value;
                OnPropertyChanged(() => MyTeamColor);
            }
        }

        private bool _enemyTeamWin;
        /// <summary>
        /// 敌方队伍胜利
        /// </summary>
        public bool EnemyTeamWin
        {
            get { return _enemyTeamWin; }
            set
            {
                _enemyTeamWin = value;
                OnPropertyChanged(() => EnemyTeamWin);
            }
        }

        private string _enemyTeamColor;
        /// <summary>
        /// 敌方队伍颜色
        /// </summary>
        public string EnemyTeamColor
        {
            get { return _enemyTeamColor; }
            set
            {
                _enemyTeamColor = value;
                OnPropertyChanged(() => EnemyTeamColor);
            }
        }

        /// <summary>
        /// 我的队伍比赛人员列表
        /// </summary>
        public ObservableCollection<PlayerTeamModel> MyGamePlayer
        {
            // Created on first read, so the Clear and Add calls in this class never meet a null
            // list; assigning a new collection raises a change notification.
            get { return _myGamePlayer ?? (_myGamePlayer = new ObservableCollection<PlayerTeamModel>()); }
            set
            {
                _myGamePlayer = value;
                OnPropertyChanged(() => MyGamePlayer);
            }
        }

        /// <summary>
        /// 敌方队伍比赛人员列表
        /// </summary>
        public ObservableCollection<PlayerTeamModel> EnemyGamePlayer
        {
            get { return _enemyGamePlayer ?? (_enemyGamePlayer = new ObservableCollection<PlayerTeamModel>()); }
            set
            {
                _enemyGamePlayer = value;
                OnPropertyChanged(() => EnemyGamePlayer);
            }
        }

        #region ======IWorkSpace======

        /// <summary>
        /// Same text that MyRaceStageViewModel sends on the ChangeRaceWorkSpace token to open this
        /// view.
        /// </summary>
        public string Name
        {
            get { return "荣誉记录"; }
        }

        #endregion

        #region ======Command======

        /// <summary>
        /// 返回我的比赛View事件绑定
        /// </summary>
        public ICommand RetrunMyRaceViewCommand { get; set; }

        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            try
            {
                // Uses the player Uid and the round chosen in MyRaceStageViewModel, read from
                // RaceData.RoundId; a reply goes to GetMyRaceReportDetailsRespAction, and a
                // service error is only logged, leaving the view as it is. The catch covers
                // exceptions raised while sending the request.
                _myRaceService.GetMyRaceReportDetails(RaceData.Player.Uid, RaceData.RoundId,
                    ex =>
                    {
                        OnExceptionAction(ex.Message);
                    },
                    GetMyRaceReportDetailsRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 刷新数据(可手动调用)
        /// </summary>
        public void Refresh()
        {
            // Release has to run first because ConvertToRaceReportDetails appends players without
            // clearing; reloading without it would list every player twice.
            Release();

            InitData();
        }

        /// <summary>
        /// 释放（界面关闭调用）
        /// </summary>
        public void Release()
        {
            ClearRaceReportDetails();
        }

        /// <summary>
        /// 内存清理（窗口关闭调用）
        /// </summary>
        public void ClearUp()
        {

        }

        #region ======Action======

        /// <summary>
        /// 获取我的比赛 - 比赛记录详情返回处理
        /// </summary>
        /// <param name="bytes"></param>
        private void GetMyRaceReportDetailsRespAction(byte[] bytes)
        {
            // Reads a fixed slice of the reply buffer to decode the response header and its status
            // code; the full buffer is then decoded again as either the typed body or an RpcError.
            var packetLenBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref packetLenBytes);
            // Code 200 takes the success path; any other code is decoded as RpcError and its
            // message logged, with no change to the displayed data.
            if (respHeader.Code == 200)
            {
                var head = new RpcRespone<GetMyRaceReportDetailsResp>();
                head.Deserialize(ref bytes);
                GetMyRaceReportDetailsResp reportDetails = head.Body;
                // An empty reply, or one with no player records, returns without touching the
                // view, so the fields keep what they held (blank after Release).
                if (reportDetails == null || reportDetails.BattleDetail == null || reportDetails.BattleDetail.Gamer_Records == null
                    || reportDetails.BattleDetail.Gamer_Records.Count == 0)
                {
                    return;
                }
                // Dispatcher.Invoke runs the conversion on the UI thread, which owns the bound
                // properties and ObservableCollections; the calling thread waits until it
                // finishes.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ConvertToRaceReportDetails(reportDetails.BattleDetail);
                });
            }
            else
            {
                RpcRespone<RpcError> head = new RpcRespone<RpcError>();
                head.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Get My Race Report Details Failed. {0}", head.Body.ErrorMsg);
            }
        }

        private void ClearRaceReportDetails()
        {
            // Setting MyTeamWin to false runs UpdateDataByMyTeamStatus and writes the loss text
            // and colors, so RaceResult and both colors must be blanked after this line, as done
            // below.
            MyTeamWin = false;
            EnemyTeamWin = false;

            RaceResult = "";
            RaceDate = "";
            RaceType = 0;
            RaceTypeName = "";
            RaceTypeName = "";
            StartTime = "";
            HeadCount = "";
            CostTime = "";
            Money = "";
            MyKills = "";
            EnemyKills = "";

            MyTeamColor = "";
            EnemyTeamColor = "";

            // The existing collections are cleared rather than replaced, so bindings keep pointing
            // at the same lists.
            MyGamePlayer.Clear();
            EnemyGamePlayer.Clear();
        }

        /// <summary>
        /// 转换成荣誉记录详情
        /// </summary>
        /// <param name="detailsInfo"></param>
        private void ConvertToRaceReportDetails(MyRaceReportDetailsInfo detailsInfo)
        {
            // Set before the branch below that decides which side counts as own, and before the
            // player loop that compares each record's team against it.
            MyTeamId = detailsInfo.MyTeamId;

            // The enemy flag is always the opposite; assigning MyTeamWin here also sets RaceResult
            // and both colors.
            MyTeamWin = detailsInfo.MyTeamFightResult;
            EnemyTeamWin = !detailsInfo.MyTeamFightResult;

            // With no start time, RaceDate and StartTime stay unchanged. Otherwise the text is
            // parsed with Convert.ToDateTime under the current culture, and each part is padded to
            // two digits, so hour 9 and minute 5 give 09:05.
            if (!string.IsNullOrEmpty(detailsInfo.Start_Time))
            {
                var startTimeVal = Convert.ToDateTime(detailsInfo.Start_Time);
                RaceDate = string.Format("{0}-{1}", startTimeVal.Month.ToString("00"), startTimeVal.Day.ToString("00"));
                StartTime = string.Format("{0}:{1}", startTimeVal.Hour.ToString("00"), startTimeVal.Minute.ToString("00"));
            }

            RaceType = detailsInfo.Game_Type;
            RaceTypeName = detailsInfo.RaceTypeName;

            // A duration of 25 becomes 25分钟.
            CostTime = string.Format("{0}分钟", detailsInfo.DurationMinutes);
            // Pairs are written own side first. When MyTeamId is 100, the One and Team100 values
            // are own and the Two and Team200 values are the enemy's; any other id swaps them. For
            // example, kills of 12 and 8 give HeadCount 12 / 8 with id 100 and 8 / 12 otherwise,
            // and 3 dragons with 1 baron give 3(1).
            if (MyTeamId == 100)
            {
                HeadCount = string.Format("{0} / {1}", detailsInfo.OneKill, detailsInfo.TwoKill);
                Money = string.Format("{0} / {1}", detailsInfo.OneGoldSpent, detailsInfo.TwoGoldSpent);
                MyKills = string.Format("{0}({1})", detailsInfo.Team100_Killed_Dragon_Num, detailsInfo.Team100_Killed_Baron_Num);
                EnemyKills = string.Format("{0}({1})", detailsInfo.Team200_Killed_Dragon_Num, detailsInfo.Team200_Killed_Baron_Num);
            }
            else
            {
                HeadCount = string.Format("{0} / {1}", detailsInfo.TwoKill, detailsInfo.OneKill);
                Money = string.Format("{0} / {1}", detailsInfo.TwoGoldSpent, detailsInfo.OneGoldSpent);
                MyKills = string.Format("{0}({1})", detailsInfo.Team200_Killed_Dragon_Num, detailsInfo.Team200_Killed_Baron_Num);
                EnemyKills = string.Format("{0}({1})", detailsInfo.Team100_Killed_Dragon_Num, detailsInfo.Team100_Killed_Baron_Num);
            }

            #region 人员列表
            
            // Each record becomes a new PlayerTeamModel and goes to the own list when its team
            // equals MyTeamId, otherwise to the enemy list; nothing is removed first, so callers
            // clear through Release before loading.
            for (int i = 0; i < detailsInfo.Gamer_Records.Count; i++)
            {
                var item = detailsInfo.Gamer_Records[i];
                PlayerTeamModel model = new PlayerTeamModel();
                model.UserId = item.UserId;
                model.UserName = item.PingTaiName;
                model.AvatarId = item.AvatarId;
                // The avatar image is resolved from AvatarId through PlayerAvatarConverter; Grade
                // is always left blank here.
                model.Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(item.AvatarId);
                model.Grade = "";
                model.PlatformIntegral = item.Points;
                // Kills, deaths and assists in that order, so 5, 2 and 7 read 5 / 2 / 7; the ward
                // pair below is placed / killed.
                model.KAD = string.Format("{0} / {1} / {2}", item.champions_killed, item.num_deaths, item.assists);
                model.GoldEarned = item.gold_earned;
                model.MinionsKilled = item.minions_killed;
                model.OutputDamage = item.total_damage_dealt;
                model.AffordDamage = item.total_damage_taken;
                model.BroadcastAndAntiEye = string.Format("{0} / {1}", item.ward_placed, item.ward_killed);
                model.LolId = item.qquin;
                model.LolNickName = item.name;
                model.TeamId = item.team;
                model.HeroExperience = item.exp;
                model.PlatformExperience = item.PinTaiExp;

                if (model.TeamId == MyTeamId)
                {
                    MyGamePlayer.Add(model);
                }
                else
                {
                    EnemyGamePlayer.Add(model);
                }
            }

            #endregion
        }

        /// <summary>
        /// 根据我的队伍的比赛结果更新数据
        /// </summary>
        private void UpdateDataByMyTeamStatus()
        {
            // Its only caller is the MyTeamWin setter; the win branch gives the own team the
            // winner color and the enemy the loser color, and the loss branch does the reverse.
            if (MyTeamWin)
            {
                RaceResult = "胜利";
                MyTeamColor = WinnerColor;
                EnemyTeamColor = LoserColor;
            }
            else
            {
                RaceResult = "失败";
                MyTeamColor = LoserColor;
                EnemyTeamColor = WinnerColor;
            }
        }

        /// <summary>
        /// 返回我的比赛战绩View事件绑定Action
        /// </summary>
        private void RetrunMyRaceViewInvoke()
        {
            // Blanks this view before switching, so the next opening starts empty instead of
            // showing the previous match.
            Release();

            // Sends the target workspace name on the ChangeRaceWorkSpace token, the same channel
            // MyRaceStageViewModel uses to open this view.
            Messenger.Default.Send<string>("我的比赛", "ChangeRaceWorkSpace");
        }

        /// <summary>
        /// 异常方法
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Every failure in this class ends here and is only logged; nothing is shown to the
            // user.
            Loger.ErrorFormat("(Race)Race Report Details Model Action Exception. {0}", message);
        }

        #endregion

    }
}
