/*
 * Lets the player send a friend request by name and shows each outcome as a short-lived message.
 * The command runs AddBuddyInvoke, which checks the name against the player and a friend list
 * copied at construction, then asks ImService to find the user. FindBuddyRespAction reads that
 * reply and, on code 200 with a body, sends an add request whose reply goes to ResponeOKAction.
 * Every outcome passes through ShowResDescription, which shows the text and starts a three-second
 * timer whose tick hides it again. TextColor carries the success or error brush for the current
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.IM.ViewModels
{
    class AddBuddyViewModel : BindableBase
    {
        private readonly PlayerModel _player;
        private readonly Brush _successColor = new SolidColorBrush(Colors.ForestGreen);
        private readonly Brush _errorColor = new SolidColorBrush(Color.FromRgb(154,25,45));


        public AddBuddyViewModel(PlayerModel player, IEnumerable<BuddyNodeModel> buddiesList)
        {
            // The timer is created first so that _timer exists before any message can be shown.
            InitTimer();

            _player = player;
            // ToList takes a copy, so friends added to the source list later are not seen by the
            // duplicate check.
            _buddiesList = buddiesList.ToList();
            // CanExecute decides whether the add button is enabled.
            AddBuddyCmd = new RelayCommand(AddBuddyInvoke, CanExecute);
        }
       
        public ICommand AddBuddyCmd { get; set; }
        /// <summary>
        /// 好友名称
        /// </summary>
        public string BuddyName
        {
            get { return _buddyName; }
            set { SetProperty(ref _buddyName,value); }
        }
        /// <summary>
        /// 控制弹窗是否显示
        /// </summary>
        public bool IsShowResult
        {
            get { return _isShowResult; }
            set { SetProperty(ref _isShowResult, value); }
        }
        /// <summary>
        /// 结果描述
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value); }
        }

        public Brush TextColor
        {
            get
            {
                // Until a brush is assigned, the getter falls back to the error brush and stores
                // it, so the first message is red unless a success path set green.
                return _textColor ?? (_textColor = _errorColor);
            }
            set { SetProperty(ref _textColor, value); }
        }

        #region 内部调用方法
        /// <summary>
        /// 发起一个查找好友请求
        /// </summary>
        /// <param name="name"></param>
        private  void FindBuddyInvoke(string name)
        {
            // Equals is an exact, case-sensitive comparison, so a name that differs only in case
            // passes this check and goes to the server.
            if (_player.UserName.Equals(name))
            {
                TextColor = _errorColor;
                ShowResDescription("不能添加自己为好友！");
                return;
            }
            if (_buddiesList.Any(model => model.Name.Equals(name)))
            {
                TextColor = _errorColor;
                ShowResDescription($"“{name}”已经是好友！");
                return;
            }
            // Failures reported by ImService arrive through the exception callback and use the
            // error brush, and a synchronous throw here is caught and forces the error brush.
            try
            {
                ImService.FindBuddyRequest(name, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, FindBuddyRespAction);
            }
            catch (Exception e)
            {
                TextColor = _errorColor;
                ShowResDescription(e.Message);
            }

        }
        /// <summary>
        /// 查找好友请求回调
        /// </summary>
        /// <param name="bytes"></param>
        private  void FindBuddyRespAction(byte[] bytes)
        {
            // A fixed slice of the reply is read as a RespHeader, and its Code decides whether the
            // full buffer is then read as a found user or as an RpcError.
            var tbytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref tbytes);
            if (respHeader.Code == 200)
            {
                var resp = new RpcRespone<FindUserResp>();
                resp.Deserialize(ref bytes);
                var content = resp.Body;
                // With no body the flow ends silently: no message is shown and no add request is
                // sent.
                if (content == null)
                    return;
                // The request carries the Uid of the user that was found, not the typed name.
                ImService.AddBuddyRequest(content.Uid, ex =>
                {
                    InvokeExceptionAction(ex.Message);
                }, ResponeOKAction);
            }
            else
            {
                TextColor = _errorColor;
                var errorResp = new RpcRespone<RpcError>();
                errorResp.Deserialize(ref bytes);
                ShowResDescription(errorResp.Body.ErrorMsg);
            }
        }
        /// <summary>
        /// 添加好友请求(UI触发)
        /// </summary>
        private  void AddBuddyInvoke()
        {
            try
            {
                FindBuddyInvoke(BuddyName);
                  
            }
            catch (Exception e)
            {
                ShowResDescription(e.Message);
            }
        }
        /// <summary>
        /// 添加好友按钮是否启用
        /// </summary>
        /// <returns></returns>
        private  bool CanExecute()
        {
            // Null or empty disables the button, but a name of only spaces enables it.
            return !string.IsNullOrEmpty(BuddyName);
        }
        /// <summary>
        /// 添加一个好友请求的回调
        /// </summary>
        /// <param name="bytes"></param>
        private  void ResponeOKAction(byte[] bytes)
        {
            // This is the same header check as in FindBuddyRespAction, and only code 200 counts as
            // success.
            var tbytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var respHeader = new RespHeader();
            respHeader.Deserialize(ref tbytes);
            if (respHeader.Code == 200)
            {
                TextColor = _successColor;
                ShowResDescription("请求已成功发出！");
            }
            else
            {
                TextColor = _errorColor;
                var errorResp = new RpcRespone<RpcError>();
                errorResp.Deserialize(ref bytes);
                ShowResDescription(errorResp.Body.ErrorMsg);
            }

        }

        private void InvokeExceptionAction(string message)
        {
            TextColor = _errorColor;
            ShowResDescription(message);
        }
        private DispatcherTimer _timer;
        private string _buddyName;
        private bool _isShowResult;
        private string _resDescription;
        private Brush _textColor;
        private readonly List<BuddyNodeModel> _buddiesList;

        private void InitTimer()
        {
            // After three seconds the Tick handler hides the message.
            _timer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromSeconds(3)
            };
            _timer.Stop();
            _timer.Tick += HideResDescription;
        }

        private  void HideResDescription(object sender, EventArgs e)
        {
            IsShowResult = false;
            ResDescription = string.Empty;
            // Stopping here makes the timer fire once for each message that is shown.
            _timer.Stop();
        }

        private  void ShowResDescription(string msg)
        {
            IsShowResult = true;
            ResDescription = msg;
            // Each call shows the text and schedules its hide for about three seconds later.
            _timer.Start();
        }
    }
    #endregion

}
