/*
 * Drives the club screen for one player. It requests level perks and the member list through the
 * club service and decodes each byte-array reply as a header followed by a typed body. Changes to
 * bound collections are applied on the WPF dispatcher. Live member and squad changes arrive as
 * byte-array messages through the messenger and patch the member list, this player's role and the
 * two squad sub-view-models in place. The viewer's role id drives every permission flag, both
 * screen-wide and per member row, so any role change must rerun both. Assigning SelectModule is
 * what reloads each tab's data.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Club.Common;
using FenneNia.Club.Models;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Entity.Fight;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interface;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Services;
using FenneNia.Club.Views;
using FenneNia.UI.Controls;
using FenneNia.NetCore.Helper;
using FenneNia.NetCore;
using FenneNia.Resources;

namespace FenneNia.Club.ViewModels
{
    /// <summary>
    /// Holds the state of one club screen, built from the player's current club. UnregisterMessage
    /// detaches it, and its squad view-model, from the messenger when the screen is no longer used.
    /// </summary>
    public class ClubViewModel : ClubViewModelBase
    {
        #region 成员变量

        /// <summary>
        /// 大厅玩家信息
        /// </summary>
        private readonly PlayerModel _player;
        /// <summary>
        /// 玩家当前所在俱乐部信息
        /// </summary>
        private ClubModel _currentplayerClubmodel;
        /// <summary>
        /// 是否显示离线成员
        /// </summary>
        private bool _isDisplayOutLineMember = true;
        /// <summary>
        /// 俱乐部等级进度条信息
        /// </summary>
        private ObservableCollection<LevelInfoModel> _moduleInoList;
        /// <summary>
        /// 成员列表的显示设置内容
        /// </summary>
        private string _checkBoxContent;
        /// <summary>
        /// 发布公告
        /// </summary>
        private bool _displayEditNoticeSend;
        /// <summary>
        /// 俱乐部成员数据
        /// </summary>
        private ObservableCollection<PlayModel> _clubPlayerModelList = new ObservableCollection<PlayModel>();
        /// <summary>
        /// 是否可以退出俱乐部
        /// </summary>
        private bool _haveQuitClubOperation;
        /// <summary>
        /// 是否可以审核申请信息
        /// </summary>
        private bool _haveManageApplyOperation;
        /// <summary>
        /// 是否可以添加玩家
        /// </summary>
        private bool _haveAddNewPlayerOperation;
        /// <summary>
        /// 俱乐部公告内容
        /// </summary>
        private string _noticeContent;
        /// <summary>
        /// 是否有修改公告的权限
        /// </summary>
        private bool _haveEditNoticeOperation;
        /// <summary>
        /// 是否可以操作战队
        /// </summary>
        private bool _haveManageOperation;
        /// <summary>
        /// 战队View
        /// </summary>
        private CorpsViewModel _corpsViewModel;
        /// <summary>
        /// 战队管理View
        /// </summary>
        private ManageCorpsViewModel _manageCorpsViewModel;
        /// <summary>
        /// 是否显示公告
        /// </summary>
        private bool _displayNotice =true;

        /// <summary>
        /// 用来获取申请者列表
        /// </summary>
        private ControlContentViewModel _controlContent;
        /// <summary>
        /// Club model as last passed to the constructor or RefreshDataView. After InitDataView,
        /// CurrentplayerClubmodel points to this same object, so role edits made through one show
        /// through the other. Module switches reload from this field, and the perk request reads
        /// its ClubLevel.
        /// </summary>
        private ClubModel _playerClubmodel;
        /// <summary>
        /// 俱乐部等级信息
        /// </summary>
        private ObservableCollection<ClubEffectsModel> _clubEffectList;
        /// <summary>
        /// 俱乐部服务接口
        /// </summary>
        private IPlayerClubService _clubService;
        /// <summary>
        /// 选择的相应模块
        /// </summary>
        private int _selectModule;
        /// <summary>
        /// 选择的等级列表的实际长度
        /// </summary>
        private double _actualListLevelWidth;
        /// <summary>
        /// 俱乐部等级总属性
        /// </summary>
        private ObservableCollection<ClubEffectsModel> _sumClubPrivilege;
        /// <summary>
        /// 选择的俱乐部等级
        /// </summary>
        private int _selectPrivilegeValue;
        /// <summary>
        /// 申请数据实体
        /// </summary>
        private ApplayPlayerViewModel _applayDataModel;

        #endregion

        #region 属性
        /// <summary>
        /// 俱乐部信息
        /// </summary>
        public ClubModel CurrentplayerClubmodel
        {
            get { return _currentplayerClubmodel; }
            set
            {
                _currentplayerClubmodel = value;
                this.OnPropertyChanged(() => CurrentplayerClubmodel);
            }
        }
        /// <summary>
        /// 俱乐部等级进度条信息
        /// </summary>
        public ObservableCollection<LevelInfoModel> LevelModuleInoList
        {
            get
            {
                if (_moduleInoList == null)
                {
                    // The field must be assigned before InitLevel runs: InitLevel reads
                    // LevelModuleInoList, and with the field still null this getter would call
                    // InitLevel again without end.
                    _moduleInoList = new ObservableCollection<LevelInfoModel>();
                    InitLevel();
                }
                return _moduleInoList;
            }
        }
        /// <summary>
        /// 俱乐部等级信息
        /// </summary>
        public ObservableCollection<ClubEffectsModel> ClubEffectList
        {
            get
            {
                if (_clubEffectList == null)
                {
                    // The first read sends the perk request and returns the collection empty; it
                    // is filled when the service calls GetClubLevelPrivilegeResultAction, which
                    // clears and refills it on the dispatcher.
                    _clubEffectList = new ObservableCollection<ClubEffectsModel>();
                    InitClubEffectInfo();
                }
                return _clubEffectList;
            }
        }
        /// <summary>
        /// 俱乐部等级总属性
        /// </summary>
        public ObservableCollection<ClubEffectsModel> SumClubPrivilege
        {
            get
            {
                if (_sumClubPrivilege == null)
                {
                    // Only created here; its entries come from GetCurrentLevelSumPrivilege, which
                    // runs each time a perk reply arrives.
                    _sumClubPrivilege = new ObservableCollection<ClubEffectsModel>();
                }
                return _sumClubPrivilege;
            }
        }

        /// <summary>
        /// 等级列表的实际长度
        /// </summary>
        public double ActualListLevelWidth
        {
            get { return _actualListLevelWidth; }
            set
            {
                // Splits the measured width evenly over the level bars, less 2 per bar: 400 wide
                // with 4 bars gives 400 / 4 - 2 = 98 each. A width of zero or less leaves the bars
                // alone. Reading LevelModuleInoList here may build the list first.
                if (value > 0)
                {
                    var barWidth = value / LevelModuleInoList.Count - 2;
                    foreach (var item in LevelModuleInoList)
                    {
                        item.PrgBarWidth = barWidth;
                    }
                }
                SetProperty(ref _actualListLevelWidth, value, "ActualListLevelWidth");
            }
        }
        /// <summary>
        /// 选择的俱乐部等级
        /// </summary>
        public int SelectPrivilegeValue
        {
            get { return _selectPrivilegeValue; }
            set
            {
                SetProperty(ref _selectPrivilegeValue, value, "SelectPrivilegeValue");
            }
        }

        /// <summary>
        /// 选择的相应模块
        /// </summary>
        public int SelectModule
        {
            get { return _selectModule; }
            set
            {
                // ChangeSelectModule runs on every assignment, not only on tab clicks, so setting
                // this from code (RefreshDataView, GetCurrentLoginOperation) also reloads that
                // tab's data.
                SetProperty(ref _selectModule, value, "SelectModule");
                ChangeSelectModule();
            }
        }
        /// <summary>
        /// 一查看俱乐部成员信息的
        /// </summary>
        public ObservableCollection<PlayModel> ClubPlayerModelList
        {
            get { return _clubPlayerModelList; }
            set
            {
                // GetClubMemberResultAction replaces the whole collection through this setter, so
                // the view rebinds on the change notice; the member handlers always search
                // whichever instance is current.
                _clubPlayerModelList = value;
                this.OnPropertyChanged(() => ClubPlayerModelList);
            }
        }

        /// <summary>
        /// 是否拥有管理操作
        /// </summary>
        public bool HaveManageOperation
        {
            get { return _haveManageOperation; }
            set
            {
                _haveManageOperation = value;
                this.OnPropertyChanged(() => HaveManageOperation);
            }
        }

        /// <summary>
        /// 在线成员数量
        /// </summary>
        public long OnlineMember { get; set; }
        /// <summary>
        /// 成员总数
        /// </summary>
        public long MemberSum { get; set; }
        /// <summary>
        /// 增加成员
        /// </summary>
        public ICommand AddPlayerCmd { get; private set; }
        /// <summary>
        /// 是否查看有已提交的申请
        /// </summary>
        public ICommand ApplyJoinInfoCmd { get; set; }
        /// <summary>
        /// 设置军衔
        /// </summary>
        public ICommand SetRoleCmd { get; set; }
        /// <summary>
        /// 发送公告
        /// </summary>
        public ICommand SendClubNotice { get; set; }
        /// <summary>
        /// 取消编辑公告
        /// </summary>
        public ICommand CancelSendClubNotice { get; set; }
        /// <summary>
        /// 是否显示离线成员
        /// </summary>
        public ICommand CheckBoxClubMember { get; set; }
        /// <summary>
        /// 显示编辑状态
        /// </summary>
        public ICommand EditClubNotice { get; set; }
        /// <summary>
        /// 移除俱乐部成员
        /// </summary>
        public ICommand RemoveToClubCmd { get; set; }
        /// <summary>
        /// 转会成员
        /// </summary>
        public ICommand TurnOutCmd { get; set; }
        /// <summary>
        /// 离开俱乐部
        /// </summary>
        public ICommand QuitPlayerCmd { get; set; }
        
        /// <summary>
        /// 显示离线成员
        /// </summary>
       public bool IsDisplayOutLineMember{
            // Read only when GetClubMemberResultAction builds the list; changing it does not
            // refilter existing rows, the CheckBoxClubMember command refetches to apply it.
            get
            {
                return _isDisplayOutLineMember;
            }
            set
            {
                _isDisplayOutLineMember = value;
                this.OnPropertyChanged(() => IsDisplayOutLineMember);
            }
        }
        /// <summary>
        /// 列表设置显示
        /// </summary>
        public string CheckBoxContent
        {
            get { return _checkBoxContent; }
            set
            {
                _checkBoxContent = value;
                this.OnPropertyChanged(() => CheckBoxContent);
            }
        }

        /// <summary>
        /// 公告内容
        /// </summary>
        public string NoticeContent
        {
            get { return _noticeContent; }
            set
            {
                // Removes every "$" and space before the bad-word filter, so "a b$c" is stored as
                // "abc". The value must not be null, since Replace is called on it first. An empty
                // result skips the filter, which is how EditClubNoticeInvoke clears the box.
                value = value.Replace("$", "").Replace(" ", "");
                if (!String.IsNullOrEmpty(value))
                {
                    value = FilterBadWord.Intiance.Filter(value);
                }
                _noticeContent = value;
                this.OnPropertyChanged(() => NoticeContent);
            }
        }
        /// <summary>
        /// 是否有编辑公告的能力
        /// </summary>
        public bool HaveEditNoticeOperation
        {
            get { return _haveEditNoticeOperation; }
            set
            {
                _haveEditNoticeOperation = value;
                this.OnPropertyChanged(() => HaveEditNoticeOperation);
            }
        }

        /// <summary>
        /// 是否显示公告
        /// </summary>
        public bool DisplayNotice
        {
            get { return _displayNotice; }
            set
            {
                _displayNotice = value;
                this.OnPropertyChanged(() => DisplayNotice);
            }
        }
        /// <summary>
        /// 编辑公告
        /// </summary>
        public bool DisplayEditNoticeSend
        {
            get { return _displayEditNoticeSend; }
            set
            {
                _displayEditNoticeSend = value;
                this.OnPropertyChanged(() => DisplayEditNoticeSend);
            }
        }

        /// <summary>
        /// 能否退出俱乐部
        /// </summary>
        public bool HaveQuitClubOperation
        {
            get
            {
                return _haveQuitClubOperation;
            }
            set
            {
                _haveQuitClubOperation = value;
                this.OnPropertyChanged(() => HaveQuitClubOperation);
            }
        }

        /// <summary>
        /// 是否有审批申请者权限
        /// </summary>
        public bool HaveManageApplyOperation
        {
            get
            {
                return _haveManageApplyOperation;
            }
            set
            {
                _haveManageApplyOperation = value;
                this.OnPropertyChanged(() => HaveManageApplyOperation);
            }
        }
        /// <summary>
        /// 是否有增加新队员权限
        /// </summary>
        public bool HaveAddNewPlayerOperation
        {
            get
            {
                return _haveAddNewPlayerOperation;
            }
            set
            {
                _haveAddNewPlayerOperation = value;
                this.OnPropertyChanged(() => HaveAddNewPlayerOperation);
            }
        }

        /// <summary>
        /// 用来显示申请列表数据
        /// </summary>
        public ApplayPlayerViewModel ApplayDataModel
        {
            get
            {
                return _applayDataModel;
            }
            set
            {
                _applayDataModel = value;
                this.OnPropertyChanged(() => ApplayDataModel);
            }
        }
        /// <summary>
        /// 战队View
        /// </summary>
        public CorpsViewModel CorpsViewModel
        {
            get
            {
                return _corpsViewModel;
            }
            set
            {
                _corpsViewModel = value;
                OnPropertyChanged(() => CorpsViewModel);
            }
        }
        /// <summary>
        /// 战队管理View
        /// </summary>
        public ManageCorpsViewModel ManageCorpsViewModel
        {
            get
            {
                return _manageCorpsViewModel;
            }
            set
            {
                _manageCorpsViewModel = value;
                OnPropertyChanged(() => ManageCorpsViewModel);
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="player"></param>
        /// <param name="playerClubmodel"></param>
        /// <param name="controlContent"></param>
        public ClubViewModel(PlayerModel player,ClubModel playerClubmodel,ControlContentViewModel controlContent)
        {
            _player = player;
            _clubService = new PlayerClubService();
            // InitDataView below makes this same object CurrentplayerClubmodel.
            _playerClubmodel = playerClubmodel;
            _controlContent = controlContent;
            //创建命令
            ApplyJoinInfoCmd = new RelayCommand(ApplyJoinInfoInvoke);
            AddPlayerCmd = new RelayCommand(AddPlayerCmdInvoke);
            SetRoleCmd = new RelayCommand<PlayModel>(SetRoleInvoke);
            RemoveToClubCmd = new RelayCommand<PlayModel>(RemoveToClubInvoke);
            TurnOutCmd = new RelayCommand<PlayModel>(TurnOutInvoke);
            SendClubNotice = new RelayCommand(SendClubNoticeInvoke);
            EditClubNotice = new RelayCommand(EditClubNoticeInvoke);
            CancelSendClubNotice = new RelayCommand(CancelSendClubNoticeInvoke);
            CheckBoxClubMember = new RelayCommand(RefreshClubMember);
            QuitPlayerCmd = new RelayCommand(QuitClubInvoke);
            _displayNotice = true;
            _displayEditNoticeSend = false;
            // Subscribes to member and applicant notifications before the first load.
            RegisterMessage();
            // Sets permissions from RoleId while SelectModule is still 0, so it never reaches
            // ChangeSelectModule and never needs the squad view-models created on the next lines.
            InitDataView(playerClubmodel);
            CorpsViewModel = new CorpsViewModel(player,playerClubmodel);
            ManageCorpsViewModel = new ManageCorpsViewModel(player, playerClubmodel);
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 刷新显示内容
        /// </summary>
        /// <param name="refreshPlayerClubmodel"></param>
        /// <param name="refrshcontrolContent"></param>
        public void RefreshDataView(ClubModel refreshPlayerClubmodel, ControlContentViewModel refrshcontrolContent)
        {
            // Swaps in the new club and content source, pushes the club into both squad
            // view-models, resets the notice panes and reapplies permissions. Assigning
            // SelectModule = 0 last then reloads the level tab through ChangeSelectModule.
            _playerClubmodel = refreshPlayerClubmodel;
            CorpsViewModel.RefreshPlayerClub(refreshPlayerClubmodel);
            ManageCorpsViewModel.RefreshPlayerClub(refreshPlayerClubmodel);
            _controlContent = refrshcontrolContent;
            _displayNotice = true;
            _displayEditNoticeSend = false;
            InitDataView(_playerClubmodel);
            // 显示
            SelectModule = 0;
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void RegisterMessage()
        {
            //处理增加删除成员可能导致的事件
            Messenger.Default.Register<byte[]>(this, "ModifyClubMemberEventMsg", HandleModifyClubMemberNotifyMsgAction);
            // Applicant-count updates; they only take effect while ApplayDataModel exists, which
            // GetCurrentLoginOperation creates for role ids below 3.
            Messenger.Default.Register<byte[]>(this, "NotifAypplyClubEventMsg", HandleNotifAypplyClubMsgAction);
        }
        /// <summary>
        /// 释放消息
        /// </summary>
        public void UnregisterMessage()
        {
            // Drops every registration this instance holds, then has the squad view-model drop its
            // own.
            Messenger.Default.Unregister(this);
            CorpsViewModel.UnregisterMessage();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="playerClubmodel"></param>
        public void InitDataView(ClubModel playerClubmodel)
        {
            CurrentplayerClubmodel = playerClubmodel;
            // These flags are cleared here and again by GetCurrentLoginOperation, so the result
            // depends only on the RoleId passed in.
            HaveQuitClubOperation = false;
            HaveManageApplyOperation = false;
            HaveAddNewPlayerOperation = false;
            //获取操作
            GetCurrentLoginOperation(playerClubmodel.RoleId);
        }

        /// <summary>
        /// 获取俱乐部成员
        /// </summary>
        public void GetClubMemberInfo()
        {
            // Only sends the request; the list changes later, when GetClubMemberResultAction runs.
            GetPlayModel();
        }

        #endregion

        #region  private 方法
        /// <summary>
        /// 发送获取俱乐部等级信息协议
        /// </summary>
        private void InitClubEffectInfo()
        {
            try
            {
                // Asks for the perks of every level, keyed by this club's level. A failure
                // reported by the service goes to InvokeExceptionAction, and an exception thrown
                // while sending is caught below into ErrorDescription.
                _clubService.GetClubLevelPrivilegeArgs(_playerClubmodel.ClubLevel,
                    ex => InvokeExceptionAction(ex.Message), GetClubLevelPrivilegeResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// Handles the perk reply. It builds the per-level perk gains in ClubEffectList and the
        /// current level's totals in SumClubPrivilege. Only header code 200 counts as success; any
        /// other code is decoded as an error whose message goes to ResDescription.
        /// </summary>
        private void GetClubLevelPrivilegeResultAction(byte[] bytes)
        {
            // Splits the header from the reply buffer and decodes it; the body is decoded from the
            // same buffer afterwards.
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            if (header.Code == 200)
            {
                var resp = new RpcRespone<GetClubLevelPrivilegeResp>();
                resp.Deserialize(ref bytes);
                var body = resp.Body;
                // A reply with no levels leaves both lists as they were.
                if (body.ListMap==null||body.ListMap.Count==0)
                {
                    return;
                }
                // Sorted by level into a dictionary. The code below looks levels up by the numbers
                // 0 to Count - 1, so the keys must be exactly those consecutive levels, e.g. 0, 1,
                // 2, 3; a gap makes the indexer throw.
                var result = body.ListMap.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);
                // All edits to the bound collections run on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //加入总属性
                    SumClubPrivilege.Clear();
                    ClubEffectList.Clear();
                    // Totals come only from the current level's list: ClubLevel 2 with keys 0 to 3
                    // uses result[2]. A level beyond the reply's range leaves the totals empty.
                    if (result.Keys.Count>_currentplayerClubmodel.ClubLevel)
                    {
                        var privilegeList = result[_currentplayerClubmodel.ClubLevel];
                        GetCurrentLevelSumPrivilege(privilegeList);
                    }
                    //计算每个等级较上一等级的属性变化
                    for (int i = 1; i < result.Keys.Count; i++)
                    {
                        // Level 0 is only a baseline. Each pass from level 1 compares level i with
                        // level i - 1, so lastList is always set here.
                        var privilegeList = result[i];
                        List<ClubLevelPrivilege> lastList = null;
                        if (i>0)
                        {
                            lastList = result[i - 1];
                        }
                        foreach (var privilege in privilegeList)
                        {
                            // Only perks that have an icon are listed.
                            if (privilege != null && !String.IsNullOrEmpty(privilege.Photo))
                            {
                                var privilgeEffect = new ClubEffectsModel
                                {
                                    EffectId = privilege.Id,
                                    EffectName = privilege.Name,
                                };
                                //判断是否已经开通



                                if (_currentplayerClubmodel.ClubLevel >= i)
                                {
                                    // The level is already reached (ClubLevel >= i), so the perk's
                                    // own icon is shown.
                                    privilgeEffect.EffectImagePath = CommonFunction.GetImagePath() + privilege.Photo;
                                }
                                else
                                {
                                    // Level not yet reached: uses the icon from ClubRulesImage
                                    // whose Name matches the perk's key. With no match, the image
                                    // path stays unset.
                                    var imageInfo =
                                        _currentplayerClubmodel.ClubRulesImage.FirstOrDefault(
                                            r => r.Name == privilege.PrivilegeKey);
                                    if (imageInfo != null)
                                    {
                                        privilgeEffect.EffectImagePath = CommonFunction.GetImagePath() + imageInfo.Photo;
                                    }
                                }

                                // The shown value is the gain over the previous level for the same
                                // key; a key first seen at this level counts in full. Example:
                                // clubMaxMember "60" at level 2 against "50" at level 1 gives 10.
                                // Values must parse as numbers, or Double.Parse throws inside the
                                // dispatcher call.
                                var lastPrivilege = lastList.FirstOrDefault(r => r.PrivilegeKey == privilege.PrivilegeKey);
                                double privilegeValue;
                                if (lastPrivilege != null)
                                {
                                    privilegeValue = Double.Parse(privilege.Value) - Double.Parse(lastPrivilege.Value);
                                }
                                else
                                {
                                    privilegeValue = Double.Parse(privilege.Value);
                                }
                                // Perks that did not grow at this level (difference zero or less)
                                // are left out, so each level lists only what it adds.
                                if (privilegeValue>0)
                                {
                                    // Keys containing clubMaxTeam or clubMaxMember are counts and
                                    // shown as they are. Every other perk is a fraction shown as a
                                    // percent, e.g. a gain of 0.2 becomes "20%".
                                    if (privilege.PrivilegeKey.Contains("clubMaxTeam") ||
                                        privilege.PrivilegeKey.Contains("clubMaxMember"))
                                    {
                                        privilgeEffect.EffectValue = privilegeValue.ToString();
                                    }
                                    else
                                    {
                                        privilgeEffect.EffectValue = (privilegeValue*100) + "%";
                                    }
                                    // Labels the level that brings the gain, e.g. "LV2" for i = 2.
                                    privilgeEffect.EffectLevel = "LV"+i;
                                    ClubEffectList.Add(privilgeEffect);
                                }

                            }
                        }
                    }
                    // Resets the selected level after every reload.
                    SelectPrivilegeValue = 0;
                }));
            }
            else
            {
                // Failure path: the body is decoded as an error and its message shown through
                // ResDescription.
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                ResDescription = error.Body.ErrorMsg;
            }
        }


        /// <summary>
        /// 计算总属性
        /// </summary>
        /// <param name="currentLevelList"></param>
        private void GetCurrentLevelSumPrivilege(List<ClubLevelPrivilege> currentLevelList)
        {
            // Lists each perk of the current level whose value is non-empty and not "0". Unlike
            // the per-level list, it keeps perks without an icon and shows the level's full value
            // rather than a difference.
            foreach (var privilege in currentLevelList)
            {
                if (privilege!=null&&(!String.IsNullOrEmpty(privilege.Value)&&privilege.Value!="0"))
                {
                    var privilgeEffect = new ClubEffectsModel
                    {
                        EffectId = privilege.Id,
                        EffectName = privilege.Name,
                    };
                    string privilegeValue = "";
                    if (!String.IsNullOrEmpty(privilege.Value))
                    {
                        if (privilege.PrivilegeKey.Contains("clubMaxTeam") ||
     privilege.PrivilegeKey.Contains("clubMaxMember"))
                        {
                            privilegeValue = privilege.Value;
                        }
                        else
                        {
                            // Fractions become percents, so "0.2" gives "20%"; count keys such as
                            // clubMaxMember "50" stay "50".
                            privilegeValue = (Double.Parse(privilege.Value) * 100) + "%";
                        }

                    }

                    privilgeEffect.EffectValue = privilegeValue;
                    SumClubPrivilege.Add(privilgeEffect);
                }
               
            }
        }

        /// <summary>
        /// 选择相应的模块
        /// </summary>
        private void ChangeSelectModule()
        {
            // Tab 0 reloads club info from the content source, the perk list and the progress
            // bars. Tab 1 reapplies permissions and refetches members. Tabs 2 and 3 select the
            // first sub-module of the squad or squad-management view-model, whose ModuleList must
            // not be empty. Any other value does nothing.
            if (SelectModule == 0)
            {
                _controlContent.GetClubFromWeb(true);
                InitClubEffectInfo();
                InitLevel();
            } else if (SelectModule == 1)
            {
                InitDataView(_playerClubmodel);
                //刷新俱乐部成员
                GetClubMemberInfo();
            }else if (SelectModule ==2)
            {
                CorpsViewModel.SelectModule = CorpsViewModel.ModuleList[0];
            }else if (SelectModule ==3)
            {
                ManageCorpsViewModel.SelectModule = ManageCorpsViewModel.ModuleList[0];
            }
        }

        /// <summary>
        /// 创建经验信息表
        /// </summary>
        private void InitLevel()
        {
            // Builds four equal progress segments that together span NextClubLevelExg. Example:
            // NextClubLevelExg 1000 gives 250 per segment; ClubExperience 620 gives level 2 with
            // remainder 120, so the segments read 250, 250, 120, 0.
            LevelModuleInoList.Clear();

            //初始化模块表
            var maxLevel = ((int)_currentplayerClubmodel.NextClubLevelExg / 4);

            // A NextClubLevelExg below 4 makes the segment size 0. The list is then left empty,
            // which also keeps the division and remainder below from dividing by zero.
            if (maxLevel <= 0)
            {
                return;
            }
            for (int i = 0; i < 4; i++)
            {
                //计算商店进度条
                var level = (int)_currentplayerClubmodel.ClubExperience / maxLevel;
                var x = (int)_currentplayerClubmodel.ClubExperience % maxLevel;
                var levelData = new LevelInfoModel
                {
                    MaxLevel = maxLevel
                };
                // Segments before the current one are full, the current one shows the remainder
                // and later ones are empty. Experience at or beyond NextClubLevelExg gives level 4
                // or more, so all four segments are full.
                if (i == level)
                {
                    levelData.LevelValue = x;
                }
                else
                {
                    if (i > level)
                    {
                        levelData.LevelValue = 0;
                    }
                    else
                    {
                        levelData.LevelValue = maxLevel;
                    }
                }
                LevelModuleInoList.Add(levelData);
            }
        }

        /// <summary>
        /// 处理获取的添加删除成员的协议
        /// </summary>
        /// <param name="bytes"></param>
        private void HandleModifyClubMemberNotifyMsgAction(byte[] bytes)
        {
            // Same header check as the other replies. On code 200 the body is a member-change
            // event applied on the UI thread; otherwise its error message goes to
            // ErrorDescription.
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            //判断是否获取数据
            if (header.Code == 200)
            {
                var resp = new RpcRespone<ClubModifyResp>();
                resp.Deserialize(ref bytes);
                var modifyMember = resp.Body;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    // Types above 4 concern squads and go to CorpsModifyEvent. They return before
                    // the member counts at the end are recomputed.
                    if (modifyMember.type > 4)
                    {
                        CorpsModifyEvent(modifyMember);
                        return;
                    }
                    // Looks the member up by uid. It can be null, for example for an offline
                    // member hidden by the display filter.
                    var player = ClubPlayerModelList.FirstOrDefault(r => r.PlayId == modifyMember.uid);
                    // Type 0 drops the member locally, if shown. It then asks the club chat, keyed
                    // by the Club group name plus the club id, to reload its member list.
                    if (modifyMember.type == 0)
                    {
                        //玩家删除俱乐部
                        if (player!=null)
                        {
                            ClubPlayerModelList.Remove(player);
                        }
                        Messenger.Default.Send((EnumChatGroupType.Club).ToString()+modifyMember.clubId, "ReloadMemberListMsg");
                    }
                    else if (modifyMember.type == 1)
                    {
                        //如果自己被移除了
                        if (_player.Uid == modifyMember.uid)
                        {
                            // This player was removed: the content source is reloaded with false,
                            // the same call made after quitting, and a system message names who
                            // removed them. The local list is left as it is.
                            _controlContent.GetClubFromWeb(false);
                            Messenger.Default.Send(new SysMessageReq("俱乐部退出", String.Format("您已经被{0}移除俱乐部,请确认!", modifyMember.operatorUserName)), "SysMessageCenterMsg");
                        }
                        else //提示消息
                        {
                            //通知聊天室刷新
                            Messenger.Default.Send((EnumChatGroupType.Club).ToString() + modifyMember.clubId,  "ReloadMemberListMsg");

                            // Another member was removed: the club chat reloads and the member
                            // leaves the list.
                            ClubPlayerModelList.Remove(player);
                        }
                    }
                    else if (modifyMember.type == 2)
                    {
                        //自己的职务变更
                        if (_player.Uid == modifyMember.uid)
                        {
                            // Type 2, this player's own role changed: the club model takes the new
                            // job name, local role id, server role id and description, then the
                            // screen permissions are recomputed. jobId must be numeric text.
                            CurrentplayerClubmodel.Role = modifyMember.jobName;
                            CurrentplayerClubmodel.RoleId = ClubRoleChange.GetRoleId(modifyMember.jobName);
                            CurrentplayerClubmodel.WebRoleId = long.Parse(modifyMember.jobId);
                            CurrentplayerClubmodel.Description = modifyMember.desc;
                            GetCurrentLoginOperation(CurrentplayerClubmodel.RoleId);
                        }
                        if (player != null)
                        {
                            player.RoleName = modifyMember.desc;
                            player.RoleId = ClubRoleChange.GetRoleId(modifyMember.jobName);
                            player.WebRoleId = int.Parse(modifyMember.jobId);
                        }
                        // Each row's action flags depend on the viewer's role as well as the row's
                        // own, so every row is recomputed, not only the changed one.
                        foreach (var playModel in ClubPlayerModelList)
                        {
                            GetMemeberOperation(playModel);
                        }
                    }
                    else if (modifyMember.type == 3)//转让
                    {
                        if (player!=null)
                        {
                            // Type 3, ownership transfer: the target uid becomes role 1 and the
                            // operator drops to role 2. Whichever side is this player also gets
                            // new permissions.
                            player.RoleId = 1;
                        }
                        var operatePlayer = ClubPlayerModelList.FirstOrDefault(r => r.PlayId == modifyMember.operatorUid);
                        if (operatePlayer!=null)
                        {
                            operatePlayer.RoleId = 2;
                        }
                        //判断操作者是不是自己
                        if (modifyMember.operatorUid == _player.Uid)
                        {
                            CurrentplayerClubmodel.RoleId = 2;
                            GetCurrentLoginOperation(CurrentplayerClubmodel.RoleId);
                        }
                        //如果是自己则修改自己的权限,并获取
                        if (_player.Uid == modifyMember.uid)
                        {
                            CurrentplayerClubmodel.RoleId = 1;
                            GetCurrentLoginOperation(CurrentplayerClubmodel.RoleId);
                        }
                        // The list is then refetched and the club reloaded, so the role edits
                        // above only hold until those replies replace them.
                        GetPlayModel();

                        _controlContent.GetClubFromWeb(true);
                    }
                    else if (modifyMember.type == 4)
                    {
                        // Type 4 refetches members and reloads the club chat, unless the event is
                        // about this player.
                        if (_player.Uid!=modifyMember.uid)
                        {
                            GetPlayModel();
                            Messenger.Default.Send((EnumChatGroupType.Club).ToString() + modifyMember.clubId, "ReloadMemberListMsg");
                        }
                    }
                    // Counts come from the shown list, which leaves out offline members while they
                    // are hidden. Status "5" is what this code counts as not online: 12 of 30 rows
                    // with another status give "(12/30...".
                    MemberSum = ClubPlayerModelList.Count;
                    OnlineMember = ClubPlayerModelList.Where(r => r.PlayStatus != "5").ToList().Count;
                    CheckBoxContent = "显示离线成员(" + OnlineMember + "/" + MemberSum + "名成员当前在线)";
                }));
            }
            else
            {
                // Failure path: the error body's message is shown through ErrorDescription.
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                ErrorDescription = error.Body.ErrorMsg;
            }
            
        }

        /// <summary>
        /// 战队职务变更事件
        /// </summary>
        /// <param name="modifyInfo"></param>
        private void CorpsModifyEvent(ClubModifyResp modifyInfo)
        {
            //创建新的数据集合
            var manageCorps = ManageCorpsViewModel.ManageCorpsList.FirstOrDefault(r => r.CorpsId == modifyInfo.teamId);
            // The same squad can appear in up to three lists: managed squads, all squads and this
            // player's own. Each lookup may be null, and only the copies found are patched.
            var corps = CorpsViewModel.CorpsList.FirstOrDefault(r => r.CorpsId == modifyInfo.teamId);
            var myCorps = CorpsViewModel.MyCorpsList.FirstOrDefault(r => r.CorpsId == modifyInfo.teamId);
            //增加战队成员
            if (modifyInfo.type == 5)
            {
                // Type 5, member joined. If it is this player, their squads are reloaded and a
                // squad-list reload is broadcast. Otherwise the head count of their copy is
                // updated and the squad chat is told to reload.
                if (_player.Uid == modifyInfo.uid)
                {
                    CorpsViewModel.RereshMyCorps();
                    Messenger.Default.Send(0, "ReloadCorpsListMsg");
                }
                else
                {
                    if (myCorps != null)
                    {
                        myCorps.CorpsPeople = modifyInfo.countTeamMember;
                    }
                    //聊天室刷新
                    Messenger.Default.Send((EnumChatGroupType.Corps).ToString() + modifyInfo.teamId, "ReloadMemberListMsg");
                }
                // The managed copy also refetches its member list, so the management tab shows the
                // new member.
                if (manageCorps != null)
                {
                    manageCorps.CorpsPeople = modifyInfo.countTeamMember;
                    ManageCorpsViewModel.GetCorpsMemberInfo(manageCorps);
                }
                if (corps != null)
                {
                    corps.CorpsPeople = modifyInfo.countTeamMember;
                }
            }
                //删除战队成员
            else if (modifyInfo.type == 6 || modifyInfo.type == 7)
            {
                // Type 6 (member left) and type 7 (member removed). Only a removal sends this
                // player a notice naming the operator and the squad.
                if (_player.Uid == modifyInfo.uid)
                {
                    if (modifyInfo.type == 7)
                    {
                        Messenger.Default.Send(new SysMessageReq("战队移除消息", string.Format("您已经被{0}移除战队：{1},请确认!", modifyInfo.operatorUserName, modifyInfo.teamName)), "SysMessageCenterMsg");
                    }
                    Messenger.Default.Send(0, "ReloadCorpsListMsg");
                    CorpsViewModel.RereshMyCorps();
                }
                else
                {
                    if (myCorps != null)
                    {
                        myCorps.CorpsPeople = modifyInfo.countTeamMember;
                    }
                    //聊天室刷新
                    Messenger.Default.Send((EnumChatGroupType.Corps).ToString() + modifyInfo.teamId, "ReloadMemberListMsg");
                }
                // Role id 3 reloads the whole managed-squad list; other roles patch the single
                // managed copy, if one was found.
                if (_playerClubmodel.RoleId == 3)
                {
                    ManageCorpsViewModel.RereshManageCorps();
                }
                else if (manageCorps != null)
                {
                    manageCorps.CorpsPeople = modifyInfo.countTeamMember;
                    ManageCorpsViewModel.GetCorpsMemberInfo(manageCorps);
                }
                if (corps != null)
                {
                    corps.CorpsPeople = modifyInfo.countTeamMember;
                }
            }
            else if (modifyInfo.type == 8)
            {
                // Type 8, squad leader changed. Unless this player is the new leader, the pending
                // system message named "战队申请处理" is deleted.
                if (_player.Uid!=modifyInfo.uid)
                {
                    Messenger.Default.Send("战队申请处理", "SysDeleteMessageByName");
                }
                if (myCorps != null)
                {
                    myCorps.CorpsLeaderInfo.Name = modifyInfo.userName;
                    myCorps.CorpsLeaderInfo.Value = modifyInfo.uid.ToString();
                }
                //处理当前选中模块
                if (_playerClubmodel.RoleId == 3)
                {
                    ManageCorpsViewModel.RereshManageCorps();
                }
                //处理管理模块
                else if (manageCorps != null)
                {
                    // Each LeaderList entry's Value must be numeric text, since it is parsed as
                    // long to find the new leader. TempLeader and SelectLeader both point to the
                    // match, or null.
                    manageCorps.CorpsLeaderInfo.Value = modifyInfo.uid.ToString();
                    manageCorps.TempLeader =
                        manageCorps.LeaderList.FirstOrDefault(r => long.Parse(r.Value) == modifyInfo.uid);
                    manageCorps.SelectLeader =
                        manageCorps.LeaderList.FirstOrDefault(r => long.Parse(r.Value) == modifyInfo.uid);
                }

                if (corps != null)
                {
                    corps.CorpsLeaderInfo.Name = modifyInfo.userName;
                    corps.CorpsLeaderInfo.Value = modifyInfo.uid.ToString();
                }
            }
            else if (modifyInfo.type == 9) //修改人数
            {
                // Type 9 copies the new member limit into every copy of the squad found.
                if (myCorps != null)
                {
                    myCorps.MaxCorpsPeople = modifyInfo.maxTeamMember;
                }
                if (manageCorps != null)
                {
                    manageCorps.MaxCorpsPeople = modifyInfo.maxTeamMember;
                }
                if (corps != null)
                {
                    corps.MaxCorpsPeople = modifyInfo.maxTeamMember;
                }
            }
            else if (modifyInfo.type == 10) //解散战队
            {
                // Type 10, squad dissolved: a squad-list reload is broadcast and every local copy
                // is removed. The notice is shown only if a copy was found and someone other than
                // this player dissolved it.
                var result = false;
                Messenger.Default.Send(0, "ReloadCorpsListMsg");
                if (myCorps != null)
                {
                    result = true;
                    CorpsViewModel.MyCorpsList.Remove(myCorps);
                }
                if (manageCorps != null)
                {
                    result = true;
                    ManageCorpsViewModel.ManageCorpsList.Remove(manageCorps);
                }
                if (corps != null)
                {
                    result = true;
                    CorpsViewModel.CorpsList.Remove(corps);
                }
                if (result && _player.Uid != modifyInfo.operatorUid)
                {
                    Messenger.Default.Send(new SysMessageReq("战队解散通知",
                        string.Format("战队：{0} 已被玩家{1}解散!", modifyInfo.teamName, modifyInfo.operatorUserName)), "SysMessageCenterMsg");
                }
            }
        }
        /// <summary>
        /// 处理申请数据变化事件
        /// </summary>
        /// <param name="bytes"></param>
        private void HandleNotifAypplyClubMsgAction(byte[] bytes)
        {
            // Same header check as the other replies. On success only the pending applicant count
            // changes, and only when ApplayDataModel exists.
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            //判断是否获取数据
            if (header.Code == 200)
            {
                var resp = new RpcRespone<NotifAypplyClubResp>();
                resp.Deserialize(ref bytes);
                var modifyMember = resp.Body;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (ApplayDataModel!=null)
                    {
                        ApplayDataModel.CountApplyNumber = modifyMember.CountApplyNum;
                    }
                }));
            }
            else
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                ErrorDescription = error.Body.ErrorMsg;
            }

        }

        /// <summary>
        /// 获取当前登陆这可用的操作
        /// </summary>
        /// <param name="jobId"></param>
        private void GetCurrentLoginOperation(long jobId)
        {
            // Rebuilds the screen flags from the role id, lower ids ranking higher. Id 1 gets
            // everything except quitting. Id 2 gets the same plus quitting. Id 3 can add players,
            // quit and manage. Id 4 or higher can only quit.
            HaveAddNewPlayerOperation = false;
            HaveManageApplyOperation = false;
            HaveQuitClubOperation = false;
            HaveEditNoticeOperation = false;
            if (jobId<4)
            {
                HaveAddNewPlayerOperation = true;
            }
            if (jobId<3)
            {
                HaveManageApplyOperation = true;
                // The applicant view-model is created once and refreshed on later calls, so it
                // always follows the current club id.
                if (ApplayDataModel == null)
                {
                    ApplayDataModel = new ApplayPlayerViewModel(_player, CurrentplayerClubmodel.ClubID);
                }
                else
                {
                    ApplayDataModel.RefreshApplay(CurrentplayerClubmodel.ClubID);
                }
            }
            //退出俱乐部
            if (jobId>1)
            {
                HaveQuitClubOperation = true;
            }
            //修改公告
            if (jobId==1||jobId==2)
            {
                HaveEditNoticeOperation = true;
            }
            //俱乐部管理者
            if (jobId > 3)
            {
                // Losing manage rights while the squad-management tab (3) is open switches back to
                // tab 0, which reloads that tab through ChangeSelectModule.
                if (SelectModule == 3)
                {
                    SelectModule = 0;
                }
                HaveManageOperation = false;
            }
            else
            {
                HaveManageOperation = true;
            }
        }

        /// <summary>
        /// 获取成员详细信息
        /// </summary>
        /// <param name="modl"></param>
        private void GetMemeberOperation(PlayModel modl)
        {
            // Clears all four row flags, then grants them only for members ranked strictly below
            // the viewer (higher role id) who are not the viewer. Example: a viewer with role 2 on
            // a role-4 row gets set-role and kick but not transfer. A row whose role id is equal
            // to or below the viewer's gets nothing.
            modl.HaveSetRoleOperation = false;
            modl.IsHaveOperation = false;
            modl.HaveKickMemberOperation = false;
            modl.HaveTransferMemberOperation = false;
            if (modl.RoleId > CurrentplayerClubmodel.RoleId && modl.MemberId != CurrentplayerClubmodel.MemberID)
            {
                if (CurrentplayerClubmodel.RoleId < 4)
                {
                    modl.HaveSetRoleOperation = true;
                    modl.IsHaveOperation = true;
                }
                //管理员
                if (CurrentplayerClubmodel.RoleId == 1 || CurrentplayerClubmodel.RoleId == 2)
                {
                    modl.HaveKickMemberOperation = true;
                }
                //会长
                if (CurrentplayerClubmodel.RoleId == 1)
                {
                    modl.HaveTransferMemberOperation = true;
                }
            }
        }
        /// <summary>
        /// 离开俱乐部 
        /// </summary>
        private void QuitClubInvoke()
        {
            // Asks for confirmation first; any answer but OK returns without contacting the
            // server.
            var result = MetroMessageBox.Show(@"您确定要退出俱乐部吗？", MetroMessageBoxButton.OKCancel);
            if (result != MetroMessageBoxResult.OK)
            {
                return;
            }
            try
            {
                // Leaves by membership id rather than by player uid.
                _clubService.QuitClub(CurrentplayerClubmodel.MemberID,
                ex => InvokeExceptionAction(ex.Message), QuitClubResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// On success the content source is reloaded with false on the UI thread, the same call
        /// made when this player is removed by someone else. Failures go to ResDescription.
        /// </summary>
        private void QuitClubResultAction(byte[] bytes)
        {

            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _controlContent.GetClubFromWeb(false);
                });
            }
            else
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                ResDescription = error.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// 重置修改公告状态
        /// </summary>
        private void CancelSendClubNoticeInvoke()
        {
            // Returns to showing the notice; this is also the success path of
            // SendNoticeRespAction. The typed text is kept.
            DisplayNotice = true;
            DisplayEditNoticeSend = false;
        }

        /// <summary>
        /// 进入编辑公告状态
        /// </summary>
        private void EditClubNoticeInvoke()
        {
            // Switches to the edit pane and empties the box. Going through the NoticeContent
            // setter with an empty string skips the bad-word filter.
            DisplayNotice = false;
            DisplayEditNoticeSend = true;
            NoticeContent = "";
        }
        /// <summary>
        /// 刷新成员列表
        /// </summary>
        private void RefreshClubMember()
        {
            // Bound to the offline-members checkbox: refetches so that the current
            // IsDisplayOutLineMember value is applied when the list is rebuilt.
            GetPlayModel();
        }

        /// <summary>
        /// 发送修改公告
        /// </summary>
        private void SendClubNoticeInvoke()
        {
            // Text that is empty after the setter's cleanup, such as input of only spaces and "$",
            // is refused with a message box.
            if (!String.IsNullOrEmpty(NoticeContent))
            {
                try
                {
                    // Sends the new text together with the detail of the first existing notice, so
                    // NoticeList must hold at least one entry, and with the sender's user name.
                    _clubService.EditClubAnnouncement(CurrentplayerClubmodel.ClubID, NoticeContent,
                        CurrentplayerClubmodel.NoticeList[0].NoticeDetail, _player.UserName,
                    ex => InvokeExceptionAction(ex.Message), SendNoticeRespAction);
                }
                catch (Exception ex)
                {
                    ErrorDescription = ex.Message;
                }
            }
            else
            {
                MetroMessageBox.Show("请输入公告内容！", MetroMessageBoxButton.OK);
            }
            
        }
        /// <summary>
        /// Success closes the editor on the UI thread. A failure leaves the editor open and sets
        /// ErrorDescription.
        /// </summary>
        private void SendNoticeRespAction(byte[] bytes)
        {
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            //判断是否获取数据
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(new Action(CancelSendClubNoticeInvoke));
            }
            else
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                ErrorDescription = error.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// 获取成员列表
        /// </summary>
        private void GetPlayModel()
        {
            try
            {
                // Requests the full member list. The member handlers call this after changes they
                // cannot patch locally, since the reply rebuilds ClubPlayerModelList.
                _clubService.GetClubMemberArgs(CurrentplayerClubmodel.ClubID,
                    ex => InvokeExceptionAction(ex.Message), GetClubMemberResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }
        /// <summary>
        /// Rebuilds the member rows from the reply on the UI thread, sets the two counts and the
        /// checkbox caption, and computes each row's action flags.
        /// </summary>
        private void GetClubMemberResultAction(byte[] bytes)
        {
            var headerByte = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerByte);
            //判断是否获取数据
            if (header.Code == 200)
            {
                var resp = new RpcRespone<GetClubMemberResp>();
                resp.Deserialize(ref bytes);
                var src = resp.Body;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // A fresh collection replaces the old one, so rows from earlier fetches are
                    // dropped and the view rebinds through the property change.
                    ClubPlayerModelList = new ObservableCollection<PlayModel>();
                    // Server counts are used when present; empty strings keep the previous values.
                    if (!String.IsNullOrEmpty(src.MemberSum))
                    {
                        MemberSum = Int64.Parse(src.MemberSum);
                    }
                    if (!String.IsNullOrEmpty(src.OnlineMember))
                    {
                        OnlineMember = Int64.Parse(src.OnlineMember);
                    }
                    CheckBoxContent = "显示离线成员(" + OnlineMember + "/" + MemberSum + "名成员当前在线)";
                    foreach (var info in src.MemberResults)
                    {
                        var playModel = new PlayModel();
                        // Offline members (status "5") are skipped unless the checkbox is on.
                        // Skipped rows are still counted in the totals above.
                        if (IsDisplayOutLineMember || info.Status != "5")
                        {
                            playModel.PlayName = info.UserName;
                            //如果ID不为空
                            if (!String.IsNullOrEmpty(info.UserId))
                            {
                                playModel.PlayId = Int64.Parse(info.UserId);
                            }
                            playModel.PlayLevel = info.Level;
                            if (!String.IsNullOrEmpty(info.Worth))
                            {
                                playModel.PlayWorth = Int32.Parse(info.Worth);
                            }
                            if (info.Roles != null)
                            {

                                // Takes the first role whose name does not contain "team", and
                                // ClubRoleChange maps that name to the local rank id. With no such
                                // role, the row keeps its default role values.
                                var role = info.Roles.FirstOrDefault(r => !r.RoleName.Contains("team"));
                                if (role != null)
                                {
                                    playModel.RoleName = role.Description;
                                    playModel.WebRoleId = (int) role.RoleId;
                                    playModel.RoleId = ClubRoleChange.GetRoleId(role.RoleName);
                                }
                            }
                            if (!String.IsNullOrEmpty(info.MemberId))
                            {
                                playModel.MemberId = Int32.Parse(info.MemberId);
                            }

                          


                            //判断操作
                            //会长 管理员 士官 士兵 其他
                            // 1     2   3  4     5
                            //上级对下级拥有权限
                            GetMemeberOperation(playModel);
                            // GetMemeberOperation above reads only RoleId and MemberId, so it can
                            // run before the remaining fields are filled.
                            playModel.PlayStatus = info.Status;
                            playModel.GameId = info.LolId;
                            playModel.AvatarId = info.AvatarId;
                            // The avatar image is looked up from the avatar id; the raw id is also
                            // kept on the row.
                            playModel.PlayerLogo = PlayerAvatarConverter.GetAvatarByAvatarId(info.AvatarId);
                            ClubPlayerModelList.Add(playModel);
                        }
                    }
                }));
            }
            else
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);
                ErrorDescription = error.Body.ErrorMsg;
            }
        }
        /// <summary>
        /// 查看提交的申请信息
        /// </summary>
        private void ApplyJoinInfoInvoke()
        {
            // Opens the applicant dialog modally over the main window. Once it closes, the member
            // list is refetched so any change made in it shows.
            var view = new ApplayJoinView(_player, ApplayDataModel, CurrentplayerClubmodel.ClubID) { Owner = Application.Current.MainWindow };
            view.ShowDialog();
            GetPlayModel();
        }

        /// <summary>
        /// 增加新队员
        /// </summary>
        private void AddPlayerCmdInvoke()
        {
            // Modal dialog with its own view-model for the current club. Nothing is refreshed
            // afterwards; the list changes only through member notifications or a later fetch.
            var model = new AddNewPlayerViewModel(_player, CurrentplayerClubmodel);
            var view = new AddPlayer(model) { Owner = Application.Current.MainWindow };
            view.ShowDialog();
        }

        /// <summary>
        /// 设置军衔
        /// </summary>
        private void SetRoleInvoke(PlayModel model)
        {
            // Passes the chosen row and the viewer's server role id. The row is not updated here;
            // only a type 2 member notification changes it.
            var view = new SetClubRole(model, CurrentplayerClubmodel.WebRoleId) { Owner = Application.Current.MainWindow };
            view.ShowDialog();
        }
        /// <summary>
        /// 移除俱乐部成员
        /// </summary>
        private void RemoveToClubInvoke(PlayModel model)
        {
            // ModifyClub gets true here and false in TurnOutInvoke; both also get the chosen row
            // and the viewer's server role id.
            var view = new ModifyClub(true, model, CurrentplayerClubmodel.WebRoleId) { Owner = Application.Current.MainWindow };
            view.ShowDialog();
        }

        /// <summary>
        /// Backs TurnOutCmd. It opens the same modal ModifyClub dialog as removal, but with the
        /// flag false; the list is not refreshed here.
        /// </summary>
        private void TurnOutInvoke(PlayModel model)
        {
            var view = new ModifyClub(false,model, CurrentplayerClubmodel.WebRoleId) {Owner = Application.Current.MainWindow};
            view.ShowDialog();
        }
        #endregion
    }
}
