/*
 * Loads one tournament stage between the player's team and an opposing team and lists its rounds.
 * The constructor sends the request at once using RaceData.Player and
 * RaceData.SelectMyRaceStageModel, so both must be set before construction. On the UI thread, the
 * reply is turned into header fields and MyRaceRoundInfoModel items numbered from 1, and the first
 * item is selected. Viewing a round closes this window, stores the round id in RaceData.RoundId
 * and sends "荣誉记录" on ChangeRaceWorkSpace; RaceReportDetailsViewModel then uses that id to load
 * the match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Utils;
using FenneNia.NetCore.Packet;
using FenneNia.Domain.Entity;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.Resources;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 我的比赛 - 战绩详情
    /// </summary>
    public class MyRaceStageViewModel : BindableBase
    {
        /// <summary>
        /// Supplied by the creator and invoked on the UI thread by CloseReportViewInvoke to close
        /// this stage view.
        /// </summary>
        private readonly Action _closeAction;
        private readonly IMyRaceService _myRaceService;

        public MyRaceStageViewModel(Action closeAction)
        {
            _closeAction = closeAction;
            _myRaceService = new MyRaceService();
            
            // Sends the request from inside the constructor; ViewDetailsCommand is assigned right
            // after, still before construction returns.
            InitViewData();
            ViewDetailsCommand = new RelayCommand<MyRaceRoundInfoModel>(ViewDetailsInvoke);
        }

        private string _stageName;
        /// <summary>
        /// 阶段名称
        /// </summary>
        public string StageName
        {
            get { return _stageName; }
            set
            {
                _stageName = value;
                OnPropertyChanged(() => StageName);
            }
        }

        private string _nextStageName;
        /// <summary>
        /// 下一个剩余阶段名称
        /// </summary>
        public string NextStageName
        {
            get { return _nextStageName; }
            set
            {
                _nextStageName = value;
                OnPropertyChanged(() => NextStageName);
            }
        }

        private string _myTeamName;
        /// <summary>
        /// 我的队伍名
        /// </summary>
        public string MyTeamName
        {
            get { return _myTeamName; }
            set
            {
                _myTeamName = value;
                OnPropertyChanged(() => MyTeamName);
            }
        }

        private string _myTeamLogo;
        /// <summary>
        /// 我的队伍队标Logo
        /// </summary>
        public string MyTeamLogo
        {
            get { return _myTeamLogo; }
            set
            {
                _myTeamLogo = value;
                OnPropertyChanged(() => MyTeamLogo);
            }
        }

        private string _enemyTeamName;
        /// <summary>
        /// 敌方队伍名
        /// </summary>
        public string EnemyTeamName
        {
            get { return _enemyTeamName; }
            set
            {
                _enemyTeamName = value;
                OnPropertyChanged(() => EnemyTeamName);
            }
        }

        private string _enemyTeamLogo;
        /// <summary>
        /// 敌方队伍队标Logo
        /// </summary>
        public string EnemyTeamLogo
        {
            get { return _enemyTeamLogo; }
            set
            {
                _enemyTeamLogo = value;
                OnPropertyChanged(() => EnemyTeamLogo);
            }
        }

        private ObservableCollection<MyRaceRoundInfoModel> _raceRoundInfoList;
        /// <summary>
        /// 轮次信息列表
        /// </summary>
        public ObservableCollection<MyRaceRoundInfoModel> RaceRoundInfoList
        {
            // Getter only: the collection is created once and afterwards only cleared and
            // refilled, so bindings keep the same instance.
            get { return _raceRoundInfoList ?? (_raceRoundInfoList = new ObservableCollection<MyRaceRoundInfoModel>()); }
        }

        private MyRaceRoundInfoModel _selectedRaceRoundInfo;
        /// <summary>
        /// 选中的比赛轮次信息
        /// </summary>
        public MyRaceRoundInfoModel SelectedRaceRoundInfo
        {
            // Set to the first round after each load that has rounds.
            get { return _selectedRaceRoundInfo; }
            set
            {
                _selectedRaceRoundInfo = value;
                OnPropertyChanged(() => SelectedRaceRoundInfo);
            }
        }

        #region ======Command======

        /// <summary>
        /// 查看战绩详情按钮事件绑定
        /// </summary>
        public ICommand ViewDetailsCommand { get; set; }

        #endregion


        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitViewData()
        {
            try
            {
                var myRaceStageModel = RaceData.SelectMyRaceStageModel;
                // The stage, own team and enemy team ids all come from the stage the player
                // picked; a null selection throws here and the catch logs it.
                _myRaceService.GetMyRaceStage(RaceData.Player.Uid, myRaceStageModel.StageId, myRaceStageModel.MyTeamId, myRaceStageModel.EnemyTeamId,
                ex =>
                {
                    OnExceptionAction(ex.Message);
                },
                GetMyRaceStageRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        #region ======Action======

        /// <summary>
        /// 获取我的比赛 - 阶段详情返回处理
        /// </summary>
        /// <param name="bytes"></param>
        private void GetMyRaceStageRespAction(byte[] bytes)
        {
            // Handles the reply the same way as the details view: a header slice gives the status
            // code, then the whole buffer is decoded as the typed body or as RpcError.
            var packetLenBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref packetLenBytes);
            if (respHeader.Code == 200)
            {
                var head = new RpcRespone<GetMyRaceStageResp>();
                head.Deserialize(ref bytes);
                GetMyRaceStageResp raceStage = head.Body;
                // A missing body or agenda returns without changing the view.
                if (raceStage == null || raceStage.MatchAgendaMessage == null)
                {
                    return;
                }
                // Runs the conversion on the UI thread, which owns the bound properties and
                // RaceRoundInfoList.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ConvertToMyRaceStage(raceStage.MatchAgendaMessage);
                });
            }
            else
            {
                RpcRespone<RpcError> head = new RpcRespone<RpcError>();
                head.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Get My Race Stage Failed. {0}", head.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 转换为我的比赛阶段数据
        /// </summary>
        /// <param name="myRaceStageInfo"></param>
        private void ConvertToMyRaceStage(MyRaceStageInfo myRaceStageInfo)
        {
            if (myRaceStageInfo == null)
            {
                return;
            }

            // The header fields are filled even when the stage has no rounds.
            StageName = myRaceStageInfo.MatchName;
            NextStageName = myRaceStageInfo.RiseInRank;
            MyTeamName = myRaceStageInfo.MyTeamName;
            MyTeamLogo = myRaceStageInfo.MyTeamLogo;
            EnemyTeamName = myRaceStageInfo.OtherTeamName;
            EnemyTeamLogo = myRaceStageInfo.OtherTeamLogo;

            // With no rounds, the list is not cleared and this call selects nothing; the index-0
            // selection below relies on this check.
            if (myRaceStageInfo.MessageList == null || myRaceStageInfo.MessageList.Count == 0)
            {
                return;
            }
            
            RaceRoundInfoList.Clear();

            for (int i = 0; i < myRaceStageInfo.MessageList.Count; i++)
            {
                var roundInfo = myRaceStageInfo.MessageList[i];
                // Round numbers start at 1, so the first message becomes round 1 and the third
                // becomes round 3.
                var roundModel = ConvertToRaceRoundInfo(i + 1, roundInfo);
                RaceRoundInfoList.Add(roundModel);
            }

            // Preselects the first round so the view shows one without a click.
            SelectedRaceRoundInfo = RaceRoundInfoList[0];
        }

        /// <summary>
        /// 转换为我的比赛轮次信息
        /// </summary>
        /// <param name="roundInfo"></param>
        private MyRaceRoundInfoModel ConvertToRaceRoundInfo(int roundIndex, MyRaceRoundInfo roundInfo)
        {
            MyRaceRoundInfoModel model = new MyRaceRoundInfoModel();
            model.RoundIndex = roundIndex;
            // BattleId becomes RoundId, the value later passed through RaceData.RoundId to the
            // match details request.
            model.RoundId = roundInfo.BattleId;
            model.Date = roundInfo.Date;
            model.MyTeamIsWin = roundInfo.MyTeamIsWin;
            model.MyTeamKilled = roundInfo.MyTeamKilled;
            model.EnemyTeamKilled = roundInfo.OtherTeamKilled;
            model.ProcessTime = roundInfo.ProcessTime;

            // Each round gets new lists; every player is copied into a fresh MyRaceRoundTeamInfo
            // with its avatar resolved from AvatarId, own players from MyTeamInfoList and enemies
            // from OtherTeamInfoList.
            model.MyTeamInfoList = new List<MyRaceRoundTeamInfo>();
            model.EnemyTeamInfoList = new List<MyRaceRoundTeamInfo>();

            foreach (var item in roundInfo.MyTeamInfoList)
            {
                MyRaceRoundTeamInfo roundTeamInfo = new MyRaceRoundTeamInfo();
                roundTeamInfo.UserId = item.UserId;
                roundTeamInfo.UserName = item.UserName;
                roundTeamInfo.GameName = item.GameName;
                roundTeamInfo.AvatarId = item.AvatarId;
                roundTeamInfo.Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(item.AvatarId);
                roundTeamInfo.HeroName = item.HeroName;
                roundTeamInfo.HeroAvatar = item.HeroAvatar;
                model.MyTeamInfoList.Add(roundTeamInfo);
            }

            foreach (var item in roundInfo.OtherTeamInfoList)
            {
                MyRaceRoundTeamInfo roundTeamInfo = new MyRaceRoundTeamInfo();
                roundTeamInfo.UserId = item.UserId;
                roundTeamInfo.UserName = item.UserName;
                roundTeamInfo.GameName = item.GameName;
                roundTeamInfo.AvatarId = item.AvatarId;
                roundTeamInfo.Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(item.AvatarId);
                roundTeamInfo.HeroName = item.HeroName;
                roundTeamInfo.HeroAvatar = item.HeroAvatar;
                model.EnemyTeamInfoList.Add(roundTeamInfo);
            }

            return model;
        }

        /// <summary>
        /// 查看战绩详情按钮事件绑定Action
        /// </summary>
        private void ViewDetailsInvoke(MyRaceRoundInfoModel roundInfo)
        {
            // A command fired with no round does nothing.
            if (roundInfo == null)
            {
                return;
            }
            // Closes this window first, then stores the round id before sending the switch
            // message, so RaceData.RoundId already holds the chosen round when the details view
            // loads.
            CloseReportViewInvoke();

            RaceData.RoundId = roundInfo.RoundId;
            
            //切换至战绩页面
            Messenger.Default.Send<string>("荣誉记录", "ChangeRaceWorkSpace");
        }

        /// <summary>
        /// 关闭战绩页面
        /// </summary>
        private void CloseReportViewInvoke()
        {
            // Dispatcher.Invoke makes the close action run on the UI thread, whichever thread
            // calls this method.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _closeAction.Invoke();
            });
        }

        /// <summary>
        /// 异常方法
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Errors here are only logged; the view keeps its current state.
            Loger.ErrorFormat("(Race)My Race Stage Model Action Exception. {0}", message);
        }

        #endregion
    }
}
