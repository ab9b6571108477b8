/*
 * Backs the create-club form. It loads the selectable badges and the creation cost, strips and
 * length-limits the name and description as they are set, and runs creation as a chain of checks
 * and server calls. CreateClubInvoke first checks the form locally and confirms any coin cost,
 * then asks the server whether the name is taken. Only a free-name reply sends the create request.
 * The create reply then reloads the club view, starts a top-up when coins are short, or shows the
 * server's error. Reply handlers parse a header first and apply bound changes through the
 * application dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using FenneNia.Club.Common;
using FenneNia.Club.Interfaces;
using FenneNia.Club.Jsons;
using FenneNia.Club.Models;
using FenneNia.Club.Services;
using FenneNia.Domain.Common.Service;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Club;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;
using FenneNia.Club.Views;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Club.ViewModels
{
    public class ClubAddViewModel : ClubViewModelBase
    {
        /// <summary>
        /// Stays null until a badge is chosen or the badge list loads; until then the getter falls
        /// back to the first badge.
        /// </summary>
        private ClubLogo _selectClubLogoPath;
        private string _clubName;
        private string _clubDetail;
        private bool _displlayClubNameTip;
        private string _tipBackground;
        private string _tipMessage;
        /// <summary>
        /// Filled from the badge reply for display. CreateClubGold also decides whether
        /// CreateClubInvoke asks for confirmation before creating.
        /// </summary>
        private string _createClubLevel;
        private string _createClubGold;
        private readonly ControlContentViewModel _controlContent;
        private readonly PlayerModel _player;
        private ObservableCollection<ClubLogo> _clubPathList;
        private ICreateNewClubService _createService;

        public ICommand SelectClubLogoCmd { get; set; }

        public ObservableCollection<ClubLogo> ClubPathList
        {
            // Created on first read, so callers never see null.
            get { return _clubPathList ?? (_clubPathList = new ObservableCollection<ClubLogo>()); }
        }

        /// <summary>
        /// Set only to false in this class, in the constructor and in RefreshData.
        /// </summary>
        public bool IsClubNameRight { get; set; }

        public ICommand CreateClubCmd { get; set; }

        public ClubLogo SelectClubLogoPath
        {
            get
            {
                // The fallback is returned but not stored, so a null selection reads as the first
                // badge whenever the list has entries.
                if (_selectClubLogoPath == null && ClubPathList.Count > 0)
                {
                    return ClubPathList[0];
                }
                return _selectClubLogoPath;
            }
            set
            {
                _selectClubLogoPath = value;
                this.OnPropertyChanged(() => SelectClubLogoPath);
            }
        }

        public bool DispllayClubNameTip
        {
            get { return _displlayClubNameTip; }
            set { _displlayClubNameTip = value; this.OnPropertyChanged(() => DispllayClubNameTip); }
        }

        public string TipMessage
        {
            get { return _tipMessage; }
            set { _tipMessage = value; this.OnPropertyChanged(() => TipMessage); }
        }

        public string TipBackground
        {
            get { return _tipBackground; }
            set { _tipBackground = value; this.OnPropertyChanged(() => TipBackground); }
        }

        public string ClubName
        {
            get { return _clubName; }
            set
            {
                // Dollar signs and spaces are removed before the width check, so "A B$" becomes
                // "AB". A result wider than 16 by GetStringWidth is dropped and the previous name
                // stays.
                value = value.Replace("$", "").Replace(" ", "");
                if (value.GetStringWidth() > 16) { return; }
                _clubName = value;
                this.OnPropertyChanged(() => ClubName);
                // Any accepted edit hides the name tip.
                DispllayClubNameTip = false;
            }
        }

        public string ClubDetail
        {
            get { return _clubDetail; }
            set
            {
                // Same stripping as ClubName, but with a width limit of 100 and no tip change.
                value = value.Replace("$", "").Replace(" ", "");
                if (value.GetStringWidth() > 100) { return; }
                _clubDetail = value;
                this.OnPropertyChanged(() => ClubDetail);
            }
        }

        public string CreateClubLevel
        {
            get { return _createClubLevel; }
            set { _createClubLevel = value; this.OnPropertyChanged(() => CreateClubLevel); }
        }
        public string CreateClubGold
        {
            get { return _createClubGold; }
            set { _createClubGold = value; this.OnPropertyChanged(() => CreateClubGold); }
        }

        public ClubAddViewModel(PlayerModel player,ControlContentViewModel controlContent)
        {
            _createService = new CreateNewClubService();
            IsClubNameRight = false;
            _player = player;
            _controlContent = controlContent;
            // The badge request is sent before the commands are created; its reply fills the badge
            // list and cost later.
            GetBadge();
            CreateClubCmd = new RelayCommand(CreateClubInvoke);
            SelectClubLogoCmd = new RelayCommand<ClubAddViewModel>(SelectClubLogoInvoke);
        }

        /// <summary>
        /// Clears the form for reuse while keeping the loaded badges and cost. Blank strings pass
        /// the setters' width checks. A null badge makes the getter fall back to the first badge
        /// again.
        /// </summary>
        public void RefreshData()
        {
            IsClubNameRight = false;
            DispllayClubNameTip = false;
            ClubName = "";
            ClubDetail = "";
            SelectClubLogoPath = null;
        }

        /// <summary>
        /// 获取俱乐部的徽章列表
        /// </summary>
        private void GetBadge()
        {
            try
            {
                _createService.GetBadgeArgs(ex => InvokeExceptionAction(ex.Message), GetBadgeRespAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// A 200 reply changes the form only when it has a non-empty URL prefix and at least one
        /// badge name. Each badge path is the prefix, a slash and the name: prefix P and name
        /// 1-1.jpg give P/1-1.jpg. The first badge becomes the selection. The level is wrapped as
        /// text, so 5 shows as LV5+.
        /// </summary>
        private void GetBadgeRespAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                var packet = new RpcRespone<GetBadgeResp>();
                packet.Deserialize(ref bytes);
                var clubs = packet.Body.BadgeName;
                var urlPrefix = packet.Body.BadgeUrlPrefix;
                if (!string.IsNullOrEmpty(urlPrefix) && clubs.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CreateClubGold = packet.Body.CreateGold;
                        CreateClubLevel = "LV" + packet.Body.CreateLevel + "+";
                        foreach (var item in clubs)
                        {
                            var clubLogo = new ClubLogo
                            {
                                ClubLogoPath = urlPrefix + "/" + item
                            };
                            ClubPathList.Add(clubLogo);
                        }
                        SelectClubLogoPath = ClubPathList[0];
                    });
                }
            }
            else
            {
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ErrorDescription = response.Body.ErrorMsg;
            }
        }

        /// <summary>
        /// 创建俱乐部时，判断俱乐部名称
        /// </summary>
        private void CheckClubNameInvoke()
        {
            try
            {
                _createService.CheckClubNameArgs(ClubName, ex => InvokeExceptionAction(ex.Message), GetCheckClubNameResultAction);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
            }
        }

        /// <summary>
        /// Codes here have the meanings this handler gives them: 200 means the name is already
        /// taken, 201 means it is free, and any other code carries an error body. Only the 201
        /// path, inside the dispatcher callback, sends the create request.
        /// </summary>
        private void GetCheckClubNameResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200 || respHeader.Code == 201)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (respHeader.Code == 200)
                    {
                        ResDescription = "该俱乐部名称重复，请重新输入！";
                        return;
                    }
                    if (respHeader.Code == 201)
                    {
                        try
                        {
                            // The server gets only the part after the last slash of the selected
                            // badge path, so P/1-1.jpg sends 1-1.jpg. A path with no slash sends
                            // nothing.
                            var urlStrings = SelectClubLogoPath.ClubLogoPath.Split('/');
                            if (urlStrings != null && urlStrings.Length > 1)
                            {
                                var writeSting = urlStrings[urlStrings.Length - 1];//形如1-1.jpg

                                _createService.CreateClubArgs(_player.Uid, ClubName, ClubDetail, _player.UserName, writeSting, ex => InvokeExceptionAction(ex.Message), CreatClubResultAction);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorDescription = ex.Message;
                        }
                    }
                });
            }
            else
            {
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ErrorDescription = response.Body.ErrorMsg;
            }
        }

        private void GetDisplayTip(string message)
        {
            DispllayClubNameTip = true;
            if (IsClubNameRight)
            {
                TipBackground = @"pack://application:,,,/FenneNia.Club;Component/TempImage/rightclon.png";
            }
            else
            {
                TipBackground = @"pack://application:,,,/FenneNia.Club;Component/TempImage/errorclon.png";
            }
            TipMessage = message;
        }
         /// <summary>
        /// 选择俱乐部徽章
        /// </summary>
        private void SelectClubLogoInvoke(ClubAddViewModel addModel)
        {
            // The dialog edits a shallow copy of the form, so the chosen badge is written back
            // only when the dialog returns true, and cancelling keeps the current selection. The
            // copy shares ClubPathList and the other references with addModel.
            var cloneAddModel = addModel.MemberwiseClone() as ClubAddViewModel;
            var selectLogoView = new ClubLogoSelect(_player, cloneAddModel);
            //获取当前活动窗体句柄，也就是主窗体
            selectLogoView.Owner = Application.Current.MainWindow;
            var dialogResult = selectLogoView.ShowDialog();
            if ((dialogResult.HasValue && dialogResult.Value) && cloneAddModel != null)
            {
                addModel.SelectClubLogoPath = cloneAddModel.SelectClubLogoPath;
            }
        }

        /// <summary>
        /// The checks run in this order, and each failure shows a message and stops: name,
        /// description, badge, sensitive words in the name, then the coin confirmation. Only when
        /// all of them pass does the server name check start.
        /// </summary>
        private void CreateClubInvoke()
        {
            if (string.IsNullOrEmpty(ClubName))
            {
                MetroMessageBox.Show("请填写俱乐部名称");
                return;
            }
            if (string.IsNullOrEmpty(ClubDetail))
            {
                MetroMessageBox.Show("请填写俱乐部简介");
                return;
            }
            // The badge check can fail only while the badge list is empty, since the getter
            // otherwise returns the first badge.
            if (SelectClubLogoPath == null || string.IsNullOrEmpty(SelectClubLogoPath.ClubLogoPath))
            {
                MetroMessageBox.Show("请选择俱乐部徽章");
                return;
            }
            if (FilterBadWord.Intiance.Find(ClubName).Keys.Count > 0)
            {
                MetroMessageBox.Show("俱乐部名称有敏感词，请重新输入！");
                return;
            }
            // An empty cost or "0" skips the prompt. A cost of "100" asks whether to spend 100
            // coins, and answering No stops creation.
            if (!string.IsNullOrEmpty(CreateClubGold) && CreateClubGold != "0")
            {
                if (MetroMessageBox.Show(string.Format("是否花费{0}平台币创建俱乐部？", CreateClubGold), MetroMessageBoxButton.YesNo)  == MetroMessageBoxResult.No)
                {
                    return;
                }
            }
            CheckClubNameInvoke();
        }

        /// <summary>
        /// On 200 the club view is reloaded through _controlContent with false passed. On 403 the
        /// shortfall is logged and the recharge flow starts, without reading an error body. Any
        /// other code shows the server's error text in ResDescription.
        /// </summary>
        private void CreatClubResultAction(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _controlContent.GetClubFromWeb(false);
                });
            }
            else if (respHeader.Code == 403)
            {
                LogerHepler.Loger.Info("(Club)CreatClubResult Failed:Gold is not enugh");
                //提示金币不足，充值
                CommonFunction.Recharge();
            }
            else
            {
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ResDescription = response.Body.ErrorMsg;
            }
        }
    }
}
