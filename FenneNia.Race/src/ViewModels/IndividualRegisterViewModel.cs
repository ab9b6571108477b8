/*
 * Backs the dialog where a player enrols in a tournament alone, paying with coins. The QQ and
 * mobile setters accept only digit strings, and the submit command checks presence and length,
 * asks the user to confirm the fee, and then calls WholeRaceService. The reply handler reads the
 * header code. On success it shows a message, asks the dialog to close and refreshes the
 * all-tournaments workspace. On 403 it opens the recharge flow, and on other codes it shows the
 * server's error text. Every assignment to ResDescription pops up a message box.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.UI.Controls;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// Closed through the ICloseable RequestClose event, which the reply handler raises after a
    /// successful enrolment.
    /// </summary>
    public class IndividualRegisterViewModel : BindableBase, ICloseable
    {
        #region 属性
        /// <summary>
        /// 赛事编号
        /// </summary>
        public long RaceId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 战队等级ID
        /// </summary>
        public int AvatarId { get; set; }

        /// <summary>
        /// 战队图标
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// Setter drops any value that contains a non-digit, keeping the previous value without
        /// notification; null and empty are accepted, because IsRightFormat returns true for them.
        /// </summary>
        private string _teamLeaderQq;
        /// <summary>
        /// 队长QQ号
        /// </summary>
        public string TeamLeaderQq
        {
            get
            {
                return _teamLeaderQq;
            }
            set
            {
                if (IsRightFormat(value))
                {
                    _teamLeaderQq = value;
                    this.OnPropertyChanged(() => TeamLeaderQq);
                }
            }
        }


        /// <summary>
        /// Same digit-only filter as the QQ field; length is checked at submit time, not here.
        /// </summary>
        private string _teamLeaderMobileNo;
        /// <summary>
        /// 队长手机号
        /// </summary>
        public string TeamLeaderMobileNo
        {
            get
            {
                return _teamLeaderMobileNo;
            }
            set
            {
                if (IsRightFormat(value))
                {
                    _teamLeaderMobileNo = value;
                    this.OnPropertyChanged(() => TeamLeaderMobileNo);
                }
            }
        }

        /// <summary>
        /// 赛事报名费用
        /// </summary>
        public double ApplyFee { get; set; }

        /// <summary>
        /// Built lazily with a single option, coins, whose ModelId is 0.
        /// </summary>
        private ObservableCollection<Models.BasicModel> _signUpMethodCollection;
        /// <summary>
        /// 报名方式
        /// </summary>
        public ObservableCollection<Models.BasicModel> SignUpMethodCollection
        {
            get
            {
                return _signUpMethodCollection ?? (_signUpMethodCollection = new ObservableCollection<BasicModel>()
                {
                    new BasicModel()
                    {
                        ModelId = 0,
                        ModelName = "使用金币"
                    }
                });
            }
        }


        /// <summary>
        /// Defaults to the first (and only) payment option the first time it is read.
        /// </summary>
        private Models.BasicModel _selectedModel;
        public Models.BasicModel SelectedSignUpMethod
        {
            get
            {
                return _selectedModel ?? (_selectedModel = SignUpMethodCollection[0]);
            }
            set
            {
                _selectedModel = value;
                this.OnPropertyChanged(() => SelectedSignUpMethod);
            }
        }

        /// <summary>
        /// 提交报名命令
        /// </summary>
        public ICommand SubmitSignUpCmd { get; set; }
        /// <summary>
        /// Each assignment both stores the text and queues a message box on the UI thread; the box
        /// appears even when the new text equals the old one, because the call does not depend on
        /// SetProperty's result.
        /// </summary>
        private string _resDescription;
        /// <summary>
        /// 记录此次操作的结果
        /// </summary>
        public string ResDescription
        {
            get
            {
                return _resDescription;
            }
            set
            {
                this.SetProperty(ref _resDescription, value, "ResDescription");
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show(value);
                }));
            }
        }
        #endregion
        #region ICloseable
        /// <summary>
        /// 关闭事件
        /// </summary>
        public event EventHandler<EventArgs> RequestClose;
        #endregion 

        #region 私有字段
        /// <summary>
        /// Service used for the enrolment request; created in the constructor and never replaced.
        /// </summary>
        private readonly IWholeRaceService _wholeRaceService;    //全部赛事相关服务
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public IndividualRegisterViewModel()
        {
            // Service and command are created here; the command runs SubmitSignUpInvoke with no
            // can-execute condition.
            _wholeRaceService = new WholeRaceService();
            SubmitSignUpCmd = new RelayCommand(SubmitSignUpInvoke);
        }
        #endregion

        public void Dispose()
        {
            
        }

        #region 私有方法

        #region SubmitSignUpInvoke
        /// <summary>
        /// 提交报名命令执行方法
        /// </summary>
        private void SubmitSignUpInvoke()
        {
            // Checks run in a fixed order and stop at the first failure: mobile present, mobile
            // exactly 11 characters, QQ present, QQ at least 5 characters. The setters already
            // guarantee digits, so a 10-digit mobile fails at the second check with "请输入正确的手机号".
            if (string.IsNullOrEmpty(TeamLeaderMobileNo))
            {
                ResDescription = "您的手机号不能为空";
                return;
            }

            if(TeamLeaderMobileNo.Length != 11)
            {
                ResDescription = "请输入正确的手机号";
                return;
            }

            if (string.IsNullOrEmpty(TeamLeaderQq))
            {
                ResDescription = "您的QQ号不能为空";
                return;
            }

            if(TeamLeaderQq.Length < 5)
            {
                ResDescription = "请输入正确的QQ号";
                return;
            }
            // The fee shown is ApplyFee; only an explicit No cancels, and any other result goes on
            // to submit.
            MetroMessageBoxResult result = MetroMessageBox.Show("此赛事报名需要花费您" + ApplyFee + "金币是否继续创建？", MetroMessageBoxButton.YesNo);
            if (result == MetroMessageBoxResult.No)
            {
                return;
            }
            try
            {
                // The player's Uid is passed for both of the first two arguments, and the race id
                // comes from the shared RaceData, not from this view model's RaceId property.
                _wholeRaceService.SubmitIndividualRegister(RaceData.Player.Uid, RaceData.Player.Uid, RaceData.RaceId, TeamLeaderQq, TeamLeaderMobileNo, ApplyFee, ex =>OnExceptionAction(ex.Message), SubmitIndividualRegisterRespAction);
            }
            catch (Exception e)
            {
                // Send failures are logged and shown to the user in a message box.
                OnExceptionAction(e.Message);
            }
        }

        private void SubmitIndividualRegisterRespAction(byte[] bytes)
        {
            // The header is decoded first; a body is parsed only for codes other than 200 and 403.
            byte[] header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref header);

            if (respHeader.Code == 200)
            {
                // Setting this shows the success box, whether or not anything is subscribed to
                // RequestClose.
                ResDescription = "报名成功";
                // The dialog closes and the all-tournaments list refreshes only when a close
                // handler is subscribed; both run synchronously on the UI thread, close first.
                if (RequestClose != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RequestClose(this, EventArgs.Empty);
                        RefreshAllRaceView();
                    });
                }
                
            }
            else
            {
                // 403 is treated as too few coins: the recharge flow opens, and the error body is
                // neither read nor shown.
                if (respHeader.Code == 403)
                {
                    Loger.Info("(Race)Submit Individual Register Failed: Gold is not enugh");
                    CommonFunction.Recharge();
                    return;
                }
                var resp = new RpcRespone<Domain.Entity.RpcError>();
                resp.Deserialize(ref bytes);
                // Shows the server's error text in a message box and logs it.
                ResDescription = resp.Body.ErrorMsg;
                Loger.ErrorFormat("(Race)Submit Race Register Exception. {0}", resp.Body.ErrorMsg);
            }
        }

        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Race)Race Register Model Action Exception. {0}", message);
            ResDescription = "报名失败：" + message;
        }
        #endregion

        /// <summary>
        /// Returns true for null, for empty text, or for text made only of ASCII digits; "12345"
        /// passes, while "12a" or "１２" (full-width digits) fail.
        /// </summary>
        private bool IsRightFormat(string strContent)
        {
            if (!string.IsNullOrEmpty(strContent))
            {
                //使用正则表达式判断输入的内容是否全部是数字
                if (!Regex.IsMatch(strContent, @"^[0-9]*$"))
                {//如果返回是false 说明输入的内容不是数字
                    return false;
                }
            }
            return true;
        }

        #region 刷新全部赛事的视图
        /// <summary>
        /// Refreshes the all-tournaments workspace only if it was already registered under "全部赛事",
        /// which happens once that page has been opened; otherwise nothing happens.
        /// </summary>
        private void RefreshAllRaceView()
        {
            IWorkSpace workSpace = WorkSpaceManager.GetByKey("全部赛事");
            AllRaceViewModel viewModel = workSpace as AllRaceViewModel;

            if (viewModel == null)
            {
                return;
            }

            viewModel.Refresh();
        }
        #endregion
        #endregion
    }
}
