/*
 * Drives the team sign-up dialog. Five empty entrant slots are created when the object is built.
 * PlayerSignUpStatusInvoke moves a team member into the first free slot or out of its slot, and
 * DeletePlayerSignUpInvoke clears a slot; both keep the member's IsSignUp flag in step with the
 * slot. SubmitSignUpInvoke checks the captain's contacts and that exactly five slots are filled,
 * asks the user to confirm the gold fee, then sends a comma-separated Uid list. The reply handler
 * closes the dialog and refreshes the all-tournaments workspace on success, or starts a recharge
 * on code 403.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.UI.Controls;
using System.Collections.ObjectModel;

namespace FenneNia.Race.ViewModels
{
    public class RaceRegisterViewModel : BindableBase, ICloseable
    {
        #region Fields

        /// <summary>
        /// Holds only digit strings or empty text; the setters enforce this through IsRightFormat.
        /// </summary>
        private string _teamLeaderQq;
        private string _teamLeaderMobileNo;

        /// <summary>
        /// 战队成员
        /// </summary>
        private ObservableCollection<TeamPlayerViewModel> _teamPlayerCollection;

        /// <summary>
        /// 可参赛成员
        /// </summary>
        private ObservableCollection<TeamPlayerViewModel> _entrantPlayerCollection;

        /// <summary>
        /// 报名方式
        /// </summary>
        private ObservableCollection<BasicModel> _signUpMethodCollection;

        /// <summary>
        /// 可参赛下拉框选中项
        /// </summary>
        private BasicModel _selectedModel;

        private string _resDescription;

        private readonly IWholeRaceService _wholeRaceService;

        #endregion Fields

        #region Constructors

        public RaceRegisterViewModel()
        {
            _wholeRaceService = new WholeRaceService();

            this.PlayerSignUpStatusCommand = new RelayCommand<TeamPlayerViewModel>(PlayerSignUpStatusInvoke);
            this.DeletePlayerSignUpCommand = new RelayCommand<TeamPlayerViewModel>(DeletePlayerSignUpInvoke);
            this.SubmitSignUpCmd = new RelayCommand(SubmitSignUpInvoke);
            // Init runs in the constructor so the five slots already exist when the view binds to
            // EntrantPlayerCollection.
            Init();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Raised when the task completes.
        /// </summary>
        public event EventHandler<EventArgs> RequestClose;

        /// <summary>
        /// 战队Id
        /// </summary>
        public long Teamid
        {
            // Sent unchanged as the team id on submit. Nothing in this class assigns it, so it is
            // 0 unless the owner sets it.
            get;
            set;
        }

        /// <summary>
        /// 赛事Id
        /// </summary>
        public long RaceId
        {
            get;
            set;
        }

        /// <summary>
        /// 战队名称
        /// </summary>
        public string TeamName
        {
            get;
            set;
        }

        /// <summary>
        /// 战队长QQ
        /// </summary>
        public string TeamLeaderQq 
        {
            get { return _teamLeaderQq; }
            set 
            {
                // Non-digit input is ignored and the previous value stays. The minimum length is
                // checked only at submit.
                if (IsRightFormat(value))
                {
                     this.SetProperty(ref _teamLeaderQq, value, "TeamLeaderQq"); 
                }
            } 
        }

        /// <summary>
        /// 战队长电话
        /// </summary>
        public string TeamLeaderMobileNo {
            get { return _teamLeaderMobileNo; }
            set
            {
                // Digits only here; the exact length of 11 is checked at submit.
                if (IsRightFormat(value))
                {
                    this.SetProperty(ref _teamLeaderMobileNo, value, "TeamLeaderMobileNo"); 
                }
            } 
        }

        /// <summary>
        /// 报名费
        /// </summary>
        public double ApplyFee { get; set; }

        /// <summary>
        /// 战队成员
        /// </summary>
        public ObservableCollection<TeamPlayerViewModel> TeamPlayerCollection
        {
            // Read-only and created lazily. When a slot is filled or cleared, its entries are
            // matched to slots by Uid.
            get { return _teamPlayerCollection ?? (_teamPlayerCollection = new ObservableCollection<TeamPlayerViewModel>()); }
        }

        /// <summary>
        /// 可参赛成员
        /// </summary>
        public ObservableCollection<TeamPlayerViewModel> EntrantPlayerCollection
        {
            // Replacing the collection drops the five slots made by Init. The new collection has
            // to bring its own, because the submit check counts filled slots here.
            get { return _entrantPlayerCollection ?? (_entrantPlayerCollection = new ObservableCollection<TeamPlayerViewModel>()); }
            set 
            {
                _entrantPlayerCollection = value;
                this.OnPropertyChanged(() => this.EntrantPlayerCollection);
            }
        }

        /// <summary>
        /// 报名方式
        /// </summary>
        public ObservableCollection<BasicModel> SignUpMethodCollection
        {
            get
            {
                // Gold is the only sign-up method, with ModelId 0.
                return _signUpMethodCollection ??
                       (_signUpMethodCollection = new ObservableCollection<BasicModel>()
                       {
                           new BasicModel
                           {
                               ModelId = 0,
                               ModelName = "使用金币",
                           }
                       });
            }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public BasicModel SelectedSignUpMethod
        {
            // On first read, falls back to the first entry, the gold option. After null is
            // assigned, the next read picks it again.
            get { return _selectedModel ?? (_selectedModel = this.SignUpMethodCollection[0]); }
            set
            {
                _selectedModel = value;
                this.OnPropertyChanged(() => this.SelectedSignUpMethod);
            }
        }

        /// <summary>
        /// 可参赛成员报名状态
        /// </summary>
        public ICommand PlayerSignUpStatusCommand { get; set; }

        /// <summary>
        /// 可参赛成员删除报名状态
        /// </summary>
        public ICommand DeletePlayerSignUpCommand { get; set; }

        /// <summary>
        /// 提交报名申请
        /// </summary>
        public ICommand SubmitSignUpCmd { get; set; }

        /// <summary>
        /// 响应信息
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value, "ResDescription");
                // Queues a message box on every assignment, even when the text is unchanged.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => MetroMessageBox.Show(value)));
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // After this the five slots are gone, and nothing here adds them again.
            TeamPlayerCollection.Clear();
            EntrantPlayerCollection.Clear();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {for (int i = 0; i < 5;i++)
                EntrantPlayerCollection.Add(new TeamPlayerViewModel());
        }

        /// <summary>
        /// 可参赛成员报名准备事件
        /// </summary>
        /// <param name="teamPlayerVm">可参赛成员数据源</param>
        private void PlayerSignUpStatusInvoke(TeamPlayerViewModel teamPlayerVm)
        {
            // A member not yet signed up is placed in a slot; a signed-up member has their slot
            // freed.
            if (!teamPlayerVm.IsSignUp)
            {
                // Counts filled slots. With five slots, the only count above 4 is 5, so the limit
                // applies only when every slot is taken.
                var list = EntrantPlayerCollection.Where(r => r.IsSignUp).ToList();

                // Because of short-circuit evaluation, the box is shown only at the limit. The
                // method returns only when the box reports OK.
                if (list.Count > 4 && MetroMessageBox.Show("提示", "已到达参赛成员上限，最多可添加5名参赛成员！",
                    MetroMessageBoxButton.YES) == MetroMessageBoxResult.OK)
                {
                    return;
                }

                // A slot that already holds this Uid means the member is in, so nothing changes.
                var model = EntrantPlayerCollection.FirstOrDefault(r => r.Uid == teamPlayerVm.Uid);

                if (model == null)
                {
                    // Takes the first slot whose Uid is -1, the value both clearing paths write.
                    // If there is no such slot, neither side is changed.
                    var selectedModel = EntrantPlayerCollection.FirstOrDefault(r => r.Uid == -1);

                    if (selectedModel != null)
                    {
                        selectedModel.Uid = teamPlayerVm.Uid;
                        selectedModel.NickName = teamPlayerVm.NickName;
                        selectedModel.IsSignUp = true;
                        // Both the slot and the member are flagged so the two lists stay in
                        // agreement.
                        teamPlayerVm.IsSignUp = true;
                    }
                }
            }
            else
            {
                // Frees the member's slot by resetting it to Uid -1, no nickname and not signed
                // up, then clears the member's flag.
                var model = EntrantPlayerCollection.FirstOrDefault(r => r.Uid == teamPlayerVm.Uid);
                if (model != null)
                {
                    model.Uid = -1;
                    model.NickName = "";
                    model.IsSignUp = false;
                    teamPlayerVm.IsSignUp = false;
                }
            }
        }

        /// <summary>
        /// 可参赛成员删除报名状态
        /// </summary>
        /// <param name="teamPlayerVm">可参赛成员数据源</param>
        private void DeletePlayerSignUpInvoke(TeamPlayerViewModel teamPlayerVm)
        {
            // Only a filled slot is cleared. The team member with the same Uid, if there is one,
            // loses its flag, and the slot becomes free for PlayerSignUpStatusInvoke.
            if (teamPlayerVm.IsSignUp)
            {
                var entantPlayerVm = TeamPlayerCollection.FirstOrDefault(r => r.Uid == teamPlayerVm.Uid);
                if (entantPlayerVm != null)
                {
                    entantPlayerVm.IsSignUp = false;
                }
                teamPlayerVm.Uid = -1;
                teamPlayerVm.NickName = "";
                teamPlayerVm.IsSignUp = false;
            }
        }

        /// <summary>
        /// 提交报名申请
        /// </summary>
        private void SubmitSignUpInvoke()
        {
            // Checks run in a fixed order and stop at the first failure, which shows one message.
            if (string.IsNullOrEmpty(TeamLeaderQq))
            {
                ResDescription = "战队长QQ不能为空";
                return;
            }
            // The QQ number needs at least five digits; for example, "1234" is refused.
            if (TeamLeaderQq.Length < 5)
            {
                ResDescription = "请输入正确的战队长QQ";
                return;
            }
            if (string.IsNullOrEmpty(TeamLeaderMobileNo))
            {
                ResDescription = "战队长手机号不能为空";
                return;
            }
            // The mobile number must be exactly 11 digits; the setter already guarantees that it
            // holds only digits.
            if (TeamLeaderMobileNo.Length != 11)
            {
                ResDescription = "请输入正确的手机号";
                return;
            }

            var entantPlayerVmList = EntrantPlayerCollection.Where(r => r.IsSignUp).ToList();
            // Exactly five filled slots are needed; fewer is refused here.
            if (entantPlayerVmList.Count != 5)
            {
                ResDescription = "参赛成员必须为5名队员";
                return;
            }
            // Each Uid gets a leading comma, and the first one is trimmed at the call. For
            // example, 11,12,13,14,15 gives ",11,12,13,14,15" and then "11,12,13,14,15".
            StringBuilder PlayerList = new StringBuilder();
            foreach (var item in entantPlayerVmList)
            {
                PlayerList.Append(",");
                PlayerList.Append(item.Uid);
            }

            // ApplyFee is turned into text by concatenation, using the current culture's number
            // format. Only CANCEL stops here; any other result goes on to submit.
            var result = MetroMessageBox.Show("此赛事报名需要花费您" + ApplyFee + "金币是否继续创建？", MetroMessageBoxButton.CANCEL | MetroMessageBoxButton.YES);
            if (result == MetroMessageBoxResult.CANCEL)
            {
                return;
            }

            try
            {
                // The tournament id comes from the shared RaceData.RaceId, and the registering
                // player is RaceData.Player.
                _wholeRaceService.SubmitRaceRegister(
                    RaceData.Player.Uid,//注册人Uid
                    Teamid,//战队Id
                    PlayerList.ToString().TrimStart(','),//战队成员（5人的Uid）
                    RaceData.RaceId,//赛事Id
                    TeamLeaderQq,//战队长Qq
                    TeamLeaderMobileNo,//战队长电话
                    ApplyFee,//报名费
                    ex => OnExceptionAction(ex.Message),
                    SubmitRaceRegisterRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        /// <summary>
        /// 提交报名申请响应
        /// </summary>
        /// <param name="bytes">响应字节数组</param>
        private void SubmitRaceRegisterRespAction(Byte[] bytes)
        {
            // Reads the header from a fixed slice of the reply (arguments 4 and 18) and branches
            // on its code.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();

            header.Deserialize(ref headerBytes);

            if (header.Code == 200)
            {
                // The success message is shown even when nobody is subscribed to RequestClose.
                ResDescription = "报名成功";
                if (this.RequestClose != null)
                {
                    // Closing and refreshing run together on the UI thread. Without a RequestClose
                    // subscriber, neither happens.
                    Application.Current.Dispatcher.Invoke(() =>{
                        this.RequestClose(this, EventArgs.Empty);
                        RefreshAllRaceView();
                    });
                }
            }
            else
            {
                // Code 403 skips reading the error body. It logs a gold shortage and hands over to
                // CommonFunction.Recharge, with no message set here.
                if (header.Code == 403)
                {
                    //提示充值
                    Loger.Info("(Race)Submit Race Register Failed: Gold is not enugh");
                    CommonFunction.Recharge();
                }
                else
                {
                    // Any other code is read as an RpcError. Its text is shown to the user and
                    // logged.
                    var error = new RpcRespone<RpcError>();
                    error.Deserialize(ref bytes);

                    ResDescription = error.Body.ErrorMsg;
                    Loger.ErrorFormat("(Race)Submit Race Register Exception. {0}", error.Body.ErrorMsg);
                }
            }
        }


        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Race)Race Register Model Action Exception. {0}", message);
            ResDescription = message;
        }

        /// <summary>
        /// 判断是否为数字
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns> true-为纯数字,false-不为纯数字 </returns>
        private bool IsRightFormat(string strContent)
        {
            // Null or empty returns true so the field can be cleared. Otherwise only ASCII 0-9
            // match the pattern.
            if (!string.IsNullOrEmpty(strContent))
            {
                if (!Regex.IsMatch(strContent, @"^[0-9]*$"))
                {
                    return false;
                }
            }
            return true;
        }

        private void RefreshAllRaceView()
        {
            // Looks up the workspace by its name and refreshes it only if it is an
            // AllRaceViewModel. A missing entry or one of another type is ignored.
            var allRaceWorkSpace = WorkSpaceManager.GetByKey("全部赛事");

            var allRaceViewModel = allRaceWorkSpace as AllRaceViewModel;

            if (allRaceViewModel == null)
            { 
                return;
            }
            allRaceViewModel.Refresh();
        }

        #endregion Private Methods
    }
}
