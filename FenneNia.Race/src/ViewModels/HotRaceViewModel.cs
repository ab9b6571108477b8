/*
 * Loads the featured tournament list from the server when constructed and exposes it as
 * HotRaceItemViewModel cards for binding. The constructor calls GetHotRace, and the HotRaceService
 * reply arrives in GetHotRaceRespAction. That method checks the response header code, turns each
 * RaceInfo into a card with ConvertToHotRace, and replaces the collection on the UI thread.
 * Choosing a card writes the race id into the shared RaceData and sends a "ChangeRaceWorkSpace"
 * message, which MainViewModel handles by switching to the tournament details workspace.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Input;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Services;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// Workspace shown under the name "热门赛事"; MainViewModel uses that name as its WorkSpaceManager
    /// key.
    /// </summary>
    public class HotRaceViewModel : BindableBase,IWorkSpace
    {
        #region 属性
        /// <summary>
        /// Created lazily on first read, so after Release clears it, the next read returns a new,
        /// empty collection.
        /// </summary>
        private ObservableCollection<HotRaceItemViewModel> _itemCollection;
        public ObservableCollection<HotRaceItemViewModel> ItemCollection
        {
            get 
            {
                return _itemCollection ?? (_itemCollection = new ObservableCollection<HotRaceItemViewModel>());
            }
        }
        #endregion
        #region 私有字段
        private HotRaceService _hotRaceService;      //热门赛事服务
        #endregion
        #region IWorkSpace

        /// <summary>
        /// Returned as the workspace key; MainViewModel registers this instance under it, and its
        /// ChangeWorkSpace switch matches the same text.
        /// </summary>
        public string Name
        {
            get
            {
                return "热门赛事";
            }
        }

        public void Refresh()
        {
            
        }

        /// <summary>
        /// Drops the collection and the service; the lazy getter and GetHotRace can recreate them
        /// if they are used again.
        /// </summary>
        public void Release()
        {
            _itemCollection = null;
            _hotRaceService = null;
        }

        public void ClearUp()
        {

        }
        #endregion

        #region 命令

        public ICommand PlayerSignUpCommand { get; private set; }
        #endregion

        #region 命令的执行方法

        /// <summary>
        /// Runs when a card is chosen; an empty parameter, or one that is not a
        /// HotRaceItemViewModel, is ignored.
        /// </summary>
        private void PlayerSignUpInvoke(ExCommandParameter param)
        {
            if (param == null || param.Parameter == null)
            {
                return;
            }

            HotRaceItemViewModel obj = param.Parameter as HotRaceItemViewModel;

            if (obj == null)
            {
                return;
            }

            // RaceData is shared state, so both fields are written before the message goes out;
            // they are already set when MainViewModel switches to "赛事详情".
            RaceData.HomeViewName = "热门赛事";
            RaceData.RaceId = obj.RaceId;
            Infrastructure.Messaging.Messenger.Default.Send("赛事详情", "ChangeRaceWorkSpace");
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// The command has to exist before the view binds, and Init starts the network request at
        /// once, so the list starts loading as soon as the view model is created.
        /// </summary>
        public HotRaceViewModel()
        {
            PlayerSignUpCommand = new RelayCommand<ExCommandParameter>(PlayerSignUpInvoke);
            Init();
        }
        #endregion

        #region 私有方法
        private void Init()
        {
            GetHotRace();
        }

        #region 获取热门赛事
        /// <summary>
        /// 获取热门赛事
        /// </summary>
        private void GetHotRace()
        {
            try
            {
                // The service is created on first use only; Release sets it back to null.
                if (_hotRaceService == null)
                {
                    _hotRaceService = new HotRaceService();
                }
                // Transport errors are reduced to their message and logged; a successful reply
                // goes to GetHotRaceRespAction with the raw bytes.
                _hotRaceService.GetHotRaceList(ex => OnExceptionAction(ex.Message), GetHotRaceRespAction);
            }
            catch (Exception ex)
            {
                // Exceptions thrown while the request is being sent are logged, not rethrown, so
                // construction still succeeds.
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 获取热门赛事响应委托
        /// </summary>
        /// <param name="bytes"></param>
        private void GetHotRaceRespAction(byte[] bytes)
        {
            // The header is decoded first, and its Code decides whether the full buffer is parsed
            // as a race list or as an RpcError.
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref header);

            if (respHeader.Code == 200)
            {
                // The whole buffer, header included, is deserialized again here into the typed
                // response.
                var racesResp = new RpcRespone<GetHotRaceResp>();
                racesResp.Deserialize(ref bytes);
                List<RaceInfo> races = racesResp.Body.matchResults;
                // A null list leaves the current cards unchanged; an empty list still reaches the
                // clear below and empties the view.
                if (races == null)
                {
                    return;
                }
                // The reply is not assumed to arrive on the UI thread, and a bound
                // ObservableCollection has to be changed on the dispatcher thread, so the update
                // is marshalled there synchronously.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Clearing first means each reply replaces the cards instead of adding to
                    // them; null conversions are skipped.
                    ItemCollection.Clear();
                    foreach (RaceInfo race in races)
                    {
                        HotRaceItemViewModel model = ConvertToHotRace(race);
                        if (model != null)
                        {
                            ItemCollection.Add(model);
                        }
                    }
                });
            }
            else
            {
                var exceResp = new RpcRespone<Domain.Entity.RpcError>();
                exceResp.Deserialize(ref bytes);
                Loger.ErrorFormat("(Race)Get Hot Race Failed. {0}", exceResp.Body.ErrorMsg);
            }
        }

        /// <summary>
        /// Copies the race fields into a new card and sets the initial grey look, with the disabled
        /// medal, IsToGray true and IsChanged false; a null race gives null, which the caller
        /// skips.
        /// </summary>
        private HotRaceItemViewModel ConvertToHotRace(RaceInfo race)
        {
            if (race == null)
            {
                return null;
            }
            HotRaceItemViewModel model = new HotRaceItemViewModel();
            model.RaceId = race.Id;
            model.RaceName = race.MatchName;
            model.CreateRaceUserId = race.CreateMatchUserId;
            model.CreateRaceUserName = race.CreateMatchUserName;
            model.RaceStatus = race.MatchStatus;
            model.EnrollStatus = race.EnrollStatus;
            model.WealthNumber = race.WealthNumber;
            // Empty times are not converted, so StartTime and EndTime stay null for them.
            if (!string.IsNullOrEmpty(race.EnrollBeginTime))
            {
                model.StartTime = ConvertTime(race.EnrollBeginTime);
            }
            if (!string.IsNullOrEmpty(race.EnrollEndTime))
            {
                model.EndTime = ConvertTime(race.EnrollEndTime);
            }
            model.RaceTitle = race.MatchName;
            // The fee is shown as the text of WealthNumber.
            model.Rmb = race.WealthNumber.ToString();
            if (race.LargeImage != null)
            {
                model.ItemBackGroundPath = race.LargeImage;
            }
            model.GoldPath = "pack://application:,,,/FenneNia.Race;Component/Resources/Images/gold_disable.png";
            model.IsToGray = true;
            model.IsChanged = false;
            model.RacePwd = race.MatchPwd;
            model.IsRacePwd = race.IsMatchPwd;
            return model;
        }

        /// <summary>
        /// Rewrites a time string as year/month/day hour:minute:second with no zero padding, so a
        /// month of 3 and a minute of 7 come out as "3" and "7", not "03" and "07".
        /// </summary>
        private string ConvertTime(string time)
        {
            if (string.IsNullOrEmpty(time))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read; this method does not catch it.
            var dt = DateTime.Parse(time);
            sb.Append(dt.Year + "/");
            sb.Append(dt.Month + "/");
            sb.Append(dt.Day);
            sb.Append(" ");
            sb.Append(dt.Hour + ":");
            sb.Append(dt.Minute + ":");
            sb.Append(dt.Second);
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Failures are only logged; the user sees nothing and the list keeps its previous
        /// contents.
        /// </summary>
        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Race)Hot Race Model Action Exception. {0}", message);
        }
        #endregion
    }
}
