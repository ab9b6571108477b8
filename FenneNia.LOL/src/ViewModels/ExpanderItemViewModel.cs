/*
 * Keeps the player's list of bound game accounts, one entry per server region, and tracks which of
 * them is the default. Each action (bind, unbind, set default) first checks that the preparation
 * view is showing, then calls IExpanderItemService with a callback. Each callback reads a response
 * header, then reads either a typed body or an RpcError body. Successful replies change AreaList
 * and DefaultArea on the UI dispatcher, while errors go to LabError, which shows them in a message
 * box. TemporaryId and UnBindGameAccountId carry the chosen entry's id from the user action to the
 * later callback, so a second action before the reply overwrites it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenneNia.Infrastructure.MVVM;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.LOL.Common;
using FenneNia.LOL.Models;
using FenneNia.LOL.Services;
using FenneNia.LOL.Views;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.LOL.Views.MessagesView;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using FenneNia.LOL.Interfaces;
using FenneNia.NetCore.Packet;
using FenneNia.Config.Models;
using FenneNia.Config.Utils;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Entity.MessageResp;

namespace FenneNia.LOL.ViewModels
{
    public class ExpanderItemViewModel : LoLViewModelBase
    {
        public ICommand CheckedUpdateCommand { get; set; }

        public ICommand DeleteBingdingCommand { get; set; }

        public ICommand AddAreaCommand { get; set; }

        /// <summary>
        /// Sends requests and calls back with raw reply bytes; every callback in this class starts
        /// by parsing a header from them.
        /// </summary>
        private FenneNia.LOL.Interfaces.IExpanderItemService IService;

        public ExpanderItemViewModel()
        {
            IService = new ExpanderItemService();
            ScrollIndex = 0;
            CheckedUpdateCommand = new RelayCommand<object>(CheckedUpdateEvent);

            DeleteBingdingCommand = new RelayCommand<long>(DeleteBingdingEvent);

            AddAreaCommand = new RelayCommand(AddAreaEvent);

            // Both collections must exist before AddAreaList runs, because its reply callback adds
            // into AreaList.
            AreaList = new ObservableCollection<AreaModel>();
            AreaListComboBox = new ObservableCollection<AreaModel>(); //下拉列表的数据源
            // Placeholder shown until a reply marks an entry as default; going through the setter
            // also copies its nickname into UserInfo.LolNickName.
            DefaultArea = new AreaModel { GameNickName = "请设置默认大区", AreaName = "" };
            AddAreaList();
        }

        private ICommand _openHelpCommand;
        private ICommand _unBindGameAccountCommand;
        private ICommand _bindGameAccountCommand;
        private AreaModel _myDefaultArea;
        private string _myName;
        private string _myLabError;
        private int _myScrollIndex;
        private ObservableCollection<AreaModel> _myAreaComboBox;
        private ObservableCollection<AreaModel> _myAreaList;

        public ICommand OpenHelpCommand
        {
            get
            {
                return _openHelpCommand ?? (_openHelpCommand = new RelayCommand(() =>
                {
                    var dialog = new BingdingHelpView
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    dialog.ShowDialog();
                }));
            }
        }

        public ICommand UnBindGameAccountCommand
        {
            get
            {
                return _unBindGameAccountCommand ??
                       (_unBindGameAccountCommand = new RelayCommand(() =>
                       {
                           // Sends the id stored by DeleteBingdingEvent, so this unbinds only the
                           // entry the delete dialog was opened for.
                           IService.UnBindGameAccount(UnBindGameAccountEvent, UnBindGameAccountId);
                       }));
            }
        }

        public ICommand BindGameAccountCommand
        {
            get
            {
                return _bindGameAccountCommand ?? (_bindGameAccountCommand = new RelayCommand(() =>
                {
                    // Binds the account currently held in UserInfo.AccountModel, not an item
                    // picked from a list; the reply handler adds it locally with the same region
                    // and nickname.
                    IService.BindGameAccount(BindGameAccountEvent, UserInfo.AccountModel.RegionId, UserInfo.AccountModel.RegionName,UserInfo.AccountModel.NickName,UserInfo.AccountModel.PlayerId,
                        UserInfo.AccountModel.Tier,UserInfo.AccountModel.TierLevel,UserInfo.AccountModel.Level);
                }));
            }
        }

        /// <summary>
        /// 临时id
        /// </summary>
        public String TemporaryId { get; set; }
        /// <summary>
        /// 临时id
        /// </summary>
        public long UnBindGameAccountId { get; set; }

        /// <summary>
        /// 默认大区
        /// </summary>
        public AreaModel DefaultArea
        {
            get { return _myDefaultArea; }
            set
            {
                // Reference comparison; on each change UserInfo.LolNickName is kept equal to the
                // new default's nickname.
                if (_myDefaultArea != value)
                {
                    _myDefaultArea = value;
                    UserInfo.LolNickName = value.GameNickName;
                    OnPropertyChanged(() => DefaultArea);
                }
            }
        }

        public string Name
        {
            get { return _myName; }
            set
            {
                if (_myName != value)
                {
                    _myName = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }
        /// <summary>
        /// 请求服务器反馈信息
        /// </summary>
        public string LabError
        {
            get { return _myLabError; }
            set
            {
                // Every change pops a message box, and setting the same text twice shows it only
                // once, which is why CheckedUpdateEvent clears the value before each request.
                if (_myLabError != value)
                {
                    _myLabError = value;
                    if (!string.IsNullOrEmpty(value))
                        iMessageBox.Show(value);
                    OnPropertyChanged(() => LabError);
                }
            }
        }
        public AreaModel SelectedRegionItem { get; set; }

        public int ScrollIndex
        {
            get { return _myScrollIndex; }
            set
            {
                if (_myScrollIndex != value)
                {
                    _myScrollIndex = value;
                    OnPropertyChanged(() => ScrollIndex);
                }
            }
        }

        public ObservableCollection<AreaModel> AreaListComboBox
        {
            get { return _myAreaComboBox; }
            set
            {
                if (_myAreaComboBox != value)
                {
                    _myAreaComboBox = value;
                    OnPropertyChanged(() => AreaListComboBox);
                }
            }
        }

        public ObservableCollection<AreaModel> AreaList
        {
            get { return _myAreaList; }
            set
            {
                if (_myAreaList != value)
                {
                    // Only replacing the collection updates UserInfo.AreaList; Add and Remove act
                    // on the same instance, so UserInfo sees those changes without this setter.
                    _myAreaList = value;
                    UserInfo.AreaList = value;
                    OnPropertyChanged(() => AreaList);
                }
            }
        }

        public void AddAreaList()
        {
            IService.GetGameBindInfo(GetListArgs);
        }

        private void GetListArgs(byte[] bytes)
        {
            // The header is read from a fixed slice of the reply; its Code decides whether the
            // rest holds a typed body or an RpcError.
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<GetGameBindInfoResp>();
                packet.Deserialize(ref bytes);
                ToAreaList(packet.Body.GameBindInfos);
                return;
            }

            var errorPacket = new RpcRespone<RpcError>();
            errorPacket.Deserialize(ref bytes);
            // Failure text goes to ResDescription rather than LabError.
            ResDescription = errorPacket.Body.ErrorMsg;
        }

        private void ToAreaList(IEnumerable<GameBindInfo> infos)
        {
            // One dispatcher call covers the whole batch, so the bound AreaList is changed on the
            // UI thread. Entries are appended and the list is not cleared first, so each call adds
            // to what it already holds.
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var info in infos)
                {
                    AreaList.Add(new AreaModel
                    {
                        Id = info.Id,
                        AreaNameAndGameNickName = info.RegionName + "(" + info.GameNickName + ")",
                        AreaName = info.RegionName,
                        GameNickName = info.GameNickName,
                        IsDefault = info.Status != 0
                    });
                }
                // A Status other than 0 marks a default, and the first such entry becomes
                // DefaultArea; with none, the placeholder stays. Example: statuses 0, 1, 1 pick
                // the second entry.
                var areaList = AreaList.Where(x => x.IsDefault).ToList();
                if (areaList.Count > 0)
                {
                    DefaultArea = areaList[0];
                }
            });
        }

        public void AddAreaListComboBox()
        {
            IService.GetRegionList(GetRegionListArgs);
        }

        private void GetRegionListArgs(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<GetRegionListArgsResp>();
                packet.Deserialize(ref bytes);
                ToRegionList(packet.Body.RegionList);
                return;
            }

            var errorPacket = new RpcRespone<RpcError>();
            errorPacket.Deserialize(ref bytes);
            ResDescription = errorPacket.Body.ErrorMsg;
        }

        private void ToRegionList(IEnumerable<LolAreaInfo> infos)
        {
            foreach (var info in infos)
            {
                // Each region is added in its own dispatcher call.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AreaListComboBox.Add(new AreaModel
                    {
                        Id = info.Id,
                        RegionId = info.RegionId,
                        AreaName = info.AreaName
                    });
                });
            }
        }

        public void AddAreaEvent()
        {
            // Binding is allowed only while the preparation view is shown; NewMatchingViewModel
            // sets this value when it shows that view.
            if (UserInfo.ShowViewType != ViewType.GetReadyToWar)
            {
                iMessageBox.Show("请返回首页操作。");
                return;
            }
            UserSettingModel userSetting = UserSettingUtil.GetInstance().GetUserSetting();
            // A missing settings object counts the same as an empty path; the settings view is
            // opened on its game settings page before returning.
            if (userSetting == null || string.IsNullOrEmpty(userSetting.LOLGamePath))
            {
                iMessageBox.Show("请先设置英雄联盟游戏路径。");
                Messenger.Default.Send(EnumSettingType.GameSetting, "OpenSettingView");
                return;
            }
            #region 优化lol
            // A false result stops the bind with no further message from here.
            if (!UserInfo.OptimizationLOL())
            {
                return;
            }
            #endregion

            // DataContext is this view model, so the dialog's bindings reach
            // BindGameAccountCommand and the other members here.
            var dialog = new BindingConfirm() { 
                DataContext=this,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
        }

        public void CheckedUpdateEvent(object id)
        {
            if (UserInfo.ShowViewType != ViewType.GetReadyToWar)
            {
                iMessageBox.Show("请返回首页操作。");
                return;
            }
            // id is turned into text and parsed back, so it must print as a base-10 long or
            // long.Parse throws.
            TemporaryId = id.ToString();
            LabError = null;
            // Clears the flag on the first other default at once, before the server answers.
            // Example: with entries 7 (default) and 9 and id 9, entry 7 is unset, then a request
            // for 9 is sent.
            var areaList = AreaList.Where(x => x.IsDefault && x.Id != long.Parse(TemporaryId)).ToList();
            if (areaList.Count > 0)
            {
                areaList[0].IsDefault = false;
            }

            IService.SetDefaultGameAccount(SetDefaultBindAccountArgs, long.Parse(TemporaryId));
        }

        private void UnBindGameAccountEvent(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Removes the entry with the id saved in DeleteBingdingEvent; once the list is
                    // empty, or the removed entry was the default, DefaultArea goes back to the
                    // placeholder.
                    AreaList.Remove(AreaList.FirstOrDefault(o => o.Id == UnBindGameAccountId));
                    if (AreaList.Count <= 0 || DefaultArea.Id == UnBindGameAccountId)
                    {
                        DefaultArea = new AreaModel { GameNickName = "请设置默认大区", AreaName = "" };
                    }
                });
                return;
            }
            var packet = new RpcRespone<RpcError>();
            packet.Deserialize(ref bytes);
            LabError = packet.Body.ErrorMsg;
        }

        private void BindGameAccountEvent(byte[] bytes)
        {
            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<BindGameAccountInfoArgsResp>();
                packet.Deserialize(ref bytes);
                // There are two levels of status: the header Code for the call and Body.Code for
                // the bind itself; a body failure reports Body.Msg.
                if (packet.Body.Code == 200)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The new entry is built from UserInfo.AccountModel, the same fields that
                        // were sent in the request.
                        AreaList.Add(new AreaModel
                        {
                            Id = packet.Body.BindId,
                            AreaNameAndGameNickName = UserInfo.AccountModel.RegionName + "(" + UserInfo.AccountModel.NickName + ")",
                            AreaName = UserInfo.AccountModel.RegionName,
                            GameNickName = UserInfo.AccountModel.NickName,
                            IsDefault = true
                        });
                        // Then asks the server to make the new entry the default; this also runs
                        // the view check and unsets any other local default.
                        CheckedUpdateEvent(packet.Body.BindId);
                    });
                    return;
                }
                LabError = packet.Body.Msg;
                return;
            }
            var errorPacket = new RpcRespone<RpcError>();
            errorPacket.Deserialize(ref bytes);
            LabError = errorPacket.Body.ErrorMsg;
        }

        public void DeleteBingdingEvent(long id)
        {
            if (UserInfo.ShowViewType != ViewType.GetReadyToWar)
            {
                iMessageBox.Show("请返回首页操作。");
                return;
            }
            // The id is stored even when no entry matches, but the dialog opens only for a found
            // entry; its DataContext lets it run UnBindGameAccountCommand with this id.
            var area = AreaList.FirstOrDefault(o => o.Id == id);
            UnBindGameAccountId = id;
            if (area != null)
            {
                var dialog = new BingdingDeleteView(area.AreaName+" : "+area.GameNickName)
                {
                    DataContext = this,
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                dialog.ShowDialog();
            }
        }

        public void SetDefaultBindAccountArgs(byte[] bytes)
        {

            var headBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headBytes);
            // On success, DefaultArea switches to the entry whose id equals TemporaryId, compared
            // as text, and that entry is marked default (the radio button binds one way).
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DefaultArea = AreaList.Where(x => x.Id.ToString() == TemporaryId.ToString()).ToList()[0];
                    DefaultArea.IsDefault = true;
                });
            }
            else
            {
                // On failure the entry's IsDefault is cleared and DefaultArea, which stays the
                // previous default, gets back the flag that CheckedUpdateEvent cleared.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AreaList.Where(x => x.Id.ToString() == TemporaryId.ToString()).ToList()[0].IsDefault = false;
                    DefaultArea.IsDefault = true;
                });
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                LabError = packet.Body.ErrorMsg;
            }
        }

    }
}
