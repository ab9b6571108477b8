/*
 * Drives the tournament module's shell: a fixed left-hand list of tabs, the selected tab and the
 * workspace shown for it. Selecting a tab passes its DisplayName to ChangeWorkSpace, which reuses
 * a workspace cached in WorkSpaceManager under that name or creates and caches one. The same
 * switch is reached through Messenger messages sent by other view models, and server notices about
 * expired or changed tournaments are forwarded to the system message center. The
 * featured-tournament workspace is created lazily as the default and cached under its Name, so
 * selecting that tab later reuses it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Models;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// The Messenger handlers are registered in the constructor, so they start working when this
    /// view model is created.
    /// </summary>
    public class MainViewModel:BindableBase
    {
        #region 属性

        /// <summary>
        /// DisplayName also serves as the workspace key passed to ChangeWorkSpace, and NickName is
        /// the text that NavigationLeftTabAction matches against.
        /// </summary>
        private ObservableCollection<ItemModel> _racesList;
        /// <summary>
        /// 赛事列表集合
        /// </summary>
        public ObservableCollection<ItemModel> RacesList
        {
            get
            {
                if (_racesList == null)
                {
                    _racesList = new ObservableCollection<ItemModel>
                    {
                        new ItemModel
                        {
                            DisplayName = "热门赛事",
                            NickName = "HotRace",
                            IconPath = "pack://application:,,,/FenneNia.Race;Component/Resources/Images/bk_hotrace.png"
                        },
                        new ItemModel
                        {
                            DisplayName = "全部赛事",
                            NickName = "WholeRace",
                            IconPath ="pack://application:,,,/FenneNia.Race;Component/Resources/Images/bk_allrace.png"
                        },
                        new ItemModel
                        {
                            DisplayName = "我的比赛",
                            NickName = "MyRace",
                            IconPath ="pack://application:,,,/FenneNia.Race;Component/Resources/Images/bk_game.png"
                        },
                        new ItemModel
                        {
                            DisplayName = "赛事管理",
                            NickName = "RaceManage",
                            IconPath = "pack://application:,,,/FenneNia.Race;Component/Resources/Images/bk_racemanage.png"
                        }
                    };
                }
                return _racesList;
            }
        }

        private ItemModel _selectedModel;
        /// <summary>
        /// 当前选中的项
        /// </summary>
        public ItemModel SelectedModel
        {
            get
            {
                // The default selection is stored without going through the setter, so reading it
                // never switches the workspace; the CurrWorkSpace getter supplies the matching
                // default workspace.
                return _selectedModel ?? (_selectedModel = RacesList[0]);
                
            }
            set
            {
                // Re-selecting the same item does nothing; otherwise the new item's DisplayName
                // picks the workspace.
                if (!Equals(_selectedModel, value))
                {
                    this.SetProperty(ref _selectedModel, value, "SelectedModel");
                    ChangeWorkSpace(SelectedModel.DisplayName);
                }
            }
        }
        private IWorkSpace _currWorkSpace;
        /// <summary>
        /// 当前工作空间
        /// </summary>
        public IWorkSpace CurrWorkSpace
        {
            // Until something is assigned, the getter creates a HotRaceViewModel, shows it and
            // caches it under "热门赛事", so the default tab and a later selection of that tab share
            // one instance.
            get
            {
                if (_currWorkSpace == null)
                {
                    HotRaceViewModel viewModel = new HotRaceViewModel();
                    _currWorkSpace = viewModel;
                    WorkSpaceManager.Add(viewModel.Name, viewModel);
                    return _currWorkSpace;
                }
                return _currWorkSpace;
            }
            set
            {
                // The outgoing workspace gets ClearUp but not Release, so it stays cached in
                // WorkSpaceManager and is reused on return.
                if (!Equals(_currWorkSpace, value))
                {
                        if (_currWorkSpace != null)
                        {
                            _currWorkSpace.ClearUp();
                        }

                    this.SetProperty(ref _currWorkSpace, value, "CurrWorkSpace");
                }
            }
        }
        #endregion
        #region 构造函数
        public MainViewModel()
        {
            // "ChangeRaceWorkSpace" is the message HotRaceViewModel sends to open "赛事详情"; the two
            // byte[] tokens carry server notices, and "NavigationLeftMsg" selects a tab by its
            // NickName.
            Messenger.Default.Register<string>(this, "ChangeRaceWorkSpace", ChangeWorkSpace);
            Messenger.Default.Register<byte[]>(this, "NotifyRaceInvalidMsg", HandleNotifyRaceInvalidMsgAction);
            Messenger.Default.Register<byte[]>(this, "NotifyRaceContestMsg", HandleNotifyRaceContestMsgAction);
            Messenger.Default.Register<string>(this, "NavigationLeftMsg", NavigationLeftTabAction);
        }
        #endregion
        #region 私有方法

        /// <summary>
        /// 处理赛事过期，或者被管理员删除提示
        /// </summary>
        /// <param name="bytes"></param>
        private void HandleNotifyRaceInvalidMsgAction(byte[] bytes)
        {
            // The header code decides whether the buffer is parsed as a notice or as an RpcError;
            // a null notice body is ignored.
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref header);

            if (respHeader.Code == 200)
            {
                var notifyHasFinishedResp = new RpcRespone<NotifyRaceInvalidResp>();
                notifyHasFinishedResp.Deserialize(ref bytes);
                NotifyRaceInvalidResp raceInvalid = notifyHasFinishedResp.Body;
                if (raceInvalid == null)
                {
                    return;
                }
                // The notice is sent to the message center synchronously on the UI thread as a
                // "提示" message.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Messenger.Default.Send(new SysMessageReq("提示", raceInvalid.Msg, SysMessageType.Message, null),
                        "SysMessageCenterMsg");
                });
            }
            else
            {
                var resp = new RpcRespone<Domain.Entity.RpcError>();
                resp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Notify Race Invalid Msg Failed. {0}", resp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 处理赛况，报名成功，报名失败，报名费用退回金币，谁把队长T出了，谁入队了，谁退出了赛队等，赛况的处理
        /// </summary>
        /// <param name="bytes"></param>
        private void HandleNotifyRaceContestMsgAction(byte[] bytes)
        {
            // Handles the same way as expired-tournament notices, but with a NotifyRaceContestResp
            // body that carries enrolment and team events.
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref header);
            if (respHeader.Code == 200)
            {
                var notifyHasFinishedResp = new RpcRespone<NotifyRaceContestResp>();
                notifyHasFinishedResp.Deserialize(ref bytes);
                NotifyRaceContestResp raceContest = notifyHasFinishedResp.Body;
                if (raceContest == null)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Messenger.Default.Send(new SysMessageReq("提示", raceContest.Msg, SysMessageType.Message, null),
                        "SysMessageCenterMsg");
                });
            }
            else
            {
                var resp = new RpcRespone<Domain.Entity.RpcError>();
                resp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Notify Race Contest Msg Failed. {0}", resp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// 更改工作空间
        /// </summary>
        /// <param name="name"></param>
        private void ChangeWorkSpace(string name)
        {
            // Each name is created at most once and then served from WorkSpaceManager; "荣誉记录",
            // "创建赛事", "赛事详情" and "赛程图" have no tab, so they are reached only through messages.
            IWorkSpace workSpace = WorkSpaceManager.GetByKey(name);
            if (workSpace == null)
            {
                switch (name)
                {
                    case "热门赛事":
                        workSpace = new HotRaceViewModel();
                        break;
                    case "全部赛事":
                        workSpace = new AllRaceViewModel();
                        break;
                    case "我的比赛":
                        workSpace = new MyRaceViewModel();
                        break;
                    case "荣誉记录":
                        workSpace = new RaceReportDetailsViewModel();
                        break;
                    case "创建赛事":
                        workSpace = new CreateRaceViewModel();
                        break;
                    case "赛事管理":
                        workSpace = new RaceManageViewModel();
                        break;
                    case "赛事详情":
                        workSpace = new RaceDetailsViewModel();
                        break;
                    case "赛程图":
                        workSpace = new ScheduleDiagramViewModel();
                        break;
                    // An unrecognised name leaves workSpace null; that null is still added under
                    // the name and becomes the current workspace.
                    default:
                        workSpace = null;
                        break;
                }

                WorkSpaceManager.Add(name, workSpace);
            }
            CurrWorkSpace = workSpace;
        }

        /// <summary>
        /// Maps a tab NickName to its item; for example "WholeRace" selects "全部赛事", and the
        /// SelectedModel setter then switches to that workspace. No match leaves the selection as
        /// it was.
        /// </summary>
        private void NavigationLeftTabAction(string nickName)
        {
            foreach (ItemModel model in RacesList)
            {
                if (string.Equals(model.NickName, nickName))
                {
                    SelectedModel = model;
                }
            }
        }
        #endregion
    }
}
