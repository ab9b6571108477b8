/*
 * Loads one race's schedule through CreateRaceService, turns the flat list of matches it returns
 * into a tree, and exposes that tree plus a list of stage times as bindable collections. Refresh
 * empties both collections and then calls GetRaceDetails. A failure reported by the service is
 * only logged. A byte response goes to GetRaceDetailsRespAction, which reads the header code and,
 * on 200, rebuilds the tree and the stage list on the UI dispatcher. The return command picks the
 * workspace to switch to from RaceData.HomeViewName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using FenneNia.Race.Common;
using FenneNia.Race.Models;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.NetCore.Utils;
using FenneNia.NetCore.Packet;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Race.Services;

namespace FenneNia.Race.ViewModels
{
    public class ScheduleDiagramViewModel : BindableBase, IWorkSpace
    {
        /// <summary>
        /// 创建赛程图集合.
        /// </summary>
        private ObservableCollection<CreateRaceModel> _detailscCollection;
        /// <summary>
        /// 创建赛程图服务.
        /// </summary>
        private CreateRaceService _createRaceService;
        /// <summary>
        /// 时间集合.
        /// </summary>
        private ObservableCollection<SetRaceInfoModel> _raceDateCollection;
        /// <summary>
        /// 一行显示的时间集合.
        /// </summary>
        public ObservableCollection<string> _everyTimecCollection;

        public ScheduleDiagramViewModel()
        {
            // One service instance is created here and kept for the whole life of the view model,
            // so every Refresh reuses it.
            _createRaceService = new CreateRaceService();
            ReturnRaceDetailsCommand = new RelayCommand(ReturnRaceDetailsInvoke);
        }

        /// <summary>
        /// 创建赛程图集合.
        /// </summary>
        public ObservableCollection<CreateRaceModel> DetailscCollection
        {
            // The collection is created the first time it is read, so bindings never get null;
            // assigning a new collection raises the change notification for the whole property.
            get { return _detailscCollection ?? (_detailscCollection = new ObservableCollection<CreateRaceModel>()); }
            set
            {
                _detailscCollection = value;
                OnPropertyChanged("DetailscCollection");
            }
        }

        public ObservableCollection<SetRaceInfoModel> RaceDateCollection
        {
            get { return _raceDateCollection ?? (_raceDateCollection = new ObservableCollection<SetRaceInfoModel>()); }
            set
            {
                _raceDateCollection = value;
                OnPropertyChanged("RaceDateCollection");
            }
        }

        public string Name
        {
            get { return "赛程图"; }
        }

        public ObservableCollection<string> EveryTimecCollection
        {
            get { return _everyTimecCollection ?? (_everyTimecCollection = new ObservableCollection<string>()); }
            set
            {
                _everyTimecCollection = value;
                OnPropertyChanged("EveryTimecCollection");
            }
        }

        /// <summary>
        /// 返回赛事详情.
        /// </summary>
        public ICommand ReturnRaceDetailsCommand { get; set; }

        /// <summary>
        /// Release runs before Init so entries from an earlier load are gone before the new request
        /// is made.
        /// </summary>
        public void Refresh()
        {
            Release();
            Init();
        }

        public void Release()
        {
            // Only the contents are cleared and the same instances stay in place, so bound views
            // keep their references to them.
            DetailscCollection.Clear();
            RaceDateCollection.Clear();
        }

        public void ClearUp()
        {
        }

        private void Init()
        {
            GetRaceDetails();
        }

        /// <summary>
        /// 获取赛程图.
        /// </summary>
        private void GetRaceDetails()
        {
            try
            {
                // The error callback and the catch block both go to OnExceptionAction, so a
                // failure is only logged and the collections stay as empty as Release left them.
                _createRaceService.GetRaceDetails(RaceData.RaceId,
                    ex => OnExceptionAction(ex.Message, "Get Schedule Diagram"),
                    GetRaceDetailsRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message, "Get Schedule Diagram");
            }
        }

        private void GetRaceDetailsRespAction(byte[] bytes)
        {
            var headLength = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headLength);
            // The header code alone decides whether the full buffer is read as a RaceDetailsResp
            // or as an RpcError.
            if (respHeader.Code == 200)
            {
                var packet = new RpcRespone<RaceDetailsResp>();
                packet.Deserialize(ref bytes);
                // With no body, the method returns and both collections stay unchanged.
                if (packet.Body == null)
                    return;

                // Bound collections must be changed on the UI thread, and Invoke blocks the
                // calling thread until this block has finished.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var models = ConvertRaceDetails(packet.Body.MatchDiagramList);

                    DetailscCollection.Clear();

                    // Only the first node with ParentId 0 is used as the root, and any other root
                    // nodes are left out of the tree.
                    var parent = models == null ? null : models.FirstOrDefault(o => o.ParentId == 0);

                    // The tree is built completely before the root is added, so the view receives
                    // a finished tree in a single Add.
                    if (parent != null)
                    {
                        CreateRaceDigram(parent, models);

                        DetailscCollection.Add(parent);
                    }

                    InitBeginTime(packet.Body.IntervalTimeList);
                }));
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Get Race Details Failed. {0}", packet.Body.ErrorMsg);
            }
        }

        private void OnExceptionAction(string message, string log)
        {
            // The log text is joined with no space before "Exception", e.g. "(Race)Get Schedule
            // DiagramException. timeout".
            Loger.ErrorFormat("(Race)" + log + "Exception. {0}", message);
        }

        private void InitBeginTime(List<RaceTimes> intervalTimeList)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RaceDateCollection.Clear();
                foreach (var raceTimes in intervalTimeList)
                {
                    var intervalType = raceTimes.IntervalType;
                    var stage = raceTimes.MatchStage;
                    // PhaseNum keeps the text after the last '/', e.g. "1/8" gives "8".
                    // IntervalType 1 shows BeginTime as it is. Any other type shows a delay, e.g.
                    // IntervalTime 30 gives "上轮比赛后30分钟开始".
                    RaceDateCollection.Add(new SetRaceInfoModel()
                    {
                        PhaseNum = stage.Substring(stage.LastIndexOf('/') + 1),
                        PhaseName = GetPhaseName(raceTimes.MatchStage),
                        RaceDate = intervalType == 1 ? raceTimes.BeginTime : "上轮比赛后" + raceTimes.IntervalTime + "分钟开始"
                    });
                }
                RaceDateCollection = new ObservableCollection<SetRaceInfoModel>(RaceDateCollection.OrderBy(m => m));
            }));
        }

        /// <summary>
        /// Maps a stage fraction such as "1/4" to its Chinese round name, and "1/1" to the final.
        /// Any other value gives an empty string.
        /// </summary>
        private string GetPhaseName(string phase)
        {
            switch (phase)
            {
                case "1/16":
                    return "十六分之一决赛";
                case "1/8":
                    return "八分之一决赛";
                case "1/4":
                    return "四分之一决赛";
                case "1/2":
                    return "半决赛";
                case "1/1":
                    return "决赛";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Depth-first, each item whose ParentId equals this node's DiagramId is attached and then
        /// expanded. Example: root 1, items 2 and 3 with ParentId 1, and item 4 with ParentId 2
        /// give 1 → {2 → {4}, 3}. Items with ParentId 0 are skipped, so the root is never attached
        /// again.
        /// </summary>
        private void CreateRaceDigram(CreateRaceModel parent, List<CreateRaceModel> diagramsList)
        {
            foreach (var item in diagramsList)
            {
                if (item.ParentId != 0 && item.ParentId == parent.DiagramId)
                {
                    parent.ChildNode.Add(item);
                    CreateRaceDigram(item, diagramsList);
                }
            }
        }

        /// <summary>
        /// A null list gives null. Otherwise each entry becomes one CreateRaceModel in the same
        /// order, with every field copied one to one.
        /// </summary>
        private List<CreateRaceModel> ConvertRaceDetails(List<RaceDetails> details)
        {
            if (details == null)
                return null;
            return details.Select(detail => new CreateRaceModel
            {
                DiagramId = detail.DiagramId,
                ParentId = detail.ParentId,
                TeamId = detail.TeamId,
                TeamScore = detail.TeamScore,
                Result = detail.Result,
                Sort = detail.Sort,
                Id = detail.Id,
                MatchId = detail.MatchId,
                MatchName = detail.MatchName,
                MatchStage = detail.MatchStage,
                BoCount = detail.BoCount,
                BeginTime = detail.BeginTime,
                IntervalType = detail.IntervalType,
                IntervalTime = detail.IntervalTime,
                CreateTime = detail.CreateTime,
                UpdateTime = detail.UpdateTime,
                TeamName = detail.TeamName,
                LogoPath = detail.LogoPath,
                IsPromotion = detail.IsPromotion,
                RaceTime = detail.RaceTime
            }).ToList();
        }

        /// <summary>
        /// 返回赛事详情.
        /// </summary>
        private void ReturnRaceDetailsInvoke()
        {
            // The message goes to the "ChangeRaceWorkSpace" channel. It names "我的比赛" when the user
            // came from there, and "赛事详情" (race details) otherwise.
            Messenger.Default.Send<string>(RaceData.HomeViewName == "我的比赛" ? "我的比赛" : "赛事详情", "ChangeRaceWorkSpace");
        }
    }
}
