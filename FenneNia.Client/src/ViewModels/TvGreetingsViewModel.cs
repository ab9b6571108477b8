/*
 * Drives the wait-for-streamer dialog. The need command starts a 30-second DispatcherTimer
 * countdown and sends a release request. The cancel command sends a cancel request, and its reply
 * closes the dialog through the View reference. All button text, countdown and visibility flags
 * are bindable properties that only OnTick and Init change. The owning TvGreetingsView sets View
 * after it loads and calls ReSetTime when it closes, so the timer never outlives the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Client.Interfaces;
using FenneNia.Client.Services;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.Client.ViewModels
{
    /// <summary>
    /// 主播接待View Model
    /// </summary>
    public class TvGreetingsViewModel : BindableBase
    {
        /// <summary>
        /// 主播接待View Model构造
        /// </summary>
        public TvGreetingsViewModel(PlayerModel playerModel)
        {
            // Both commands run their handlers with no can-execute check, so the handlers guard
            // themselves.
            NeedReceptionCmd = new RelayCommand(NeedReceptionInvoke);
            CancelReceptionCmd = new RelayCommand(CancelReceptionInvoke);
            _player = playerModel;
            // The service is created here and is readonly, so the null checks in the handlers
            // never find it null after construction.
            _tvGreetingService = new TvGreetingService();
            // Init must run before either command is used, because NeedReceptionInvoke starts
            // _dispatcherTimer without a null check.
            Init();
            TipsString = "是否需要主播接待？";
        }

        /// <summary>
        /// 等待时间(秒)
        /// </summary>
        private string _waitTime;
        /// <summary>
        /// 按钮状态
        /// </summary>
        private string _btnStatus;
        /// <summary>
        /// 是否接待中
        /// </summary>
        private bool _isReception;
        /// <summary>
        /// 是否隐藏控件
        /// </summary>
        private bool _isHide;
        /// <summary>
        /// Set to false while counting and true when idle or when the count runs out.
        /// </summary>
        private bool _isReceptionEnabled;
        /// <summary>
        /// 计时器
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// 计数
        /// </summary>
        private int _count;
        /// <summary>
        /// Nothing in this class assigns this field apart from its property setter.
        /// </summary>
        private bool _isStartReception;
        /// <summary>
        /// 主播接待Service
        /// </summary>
        private readonly ITvGreetingService _tvGreetingService;
        /// <summary>
        /// 用户
        /// </summary>
        private readonly PlayerModel _player;
        /// <summary>
        /// Holds the prompt text; OnTick replaces it when the countdown ends.
        /// </summary>
        private string _tipsString;

        /// <summary>
        /// 点击需要接待
        /// </summary>
        public ICommand NeedReceptionCmd { get; private set; }
        /// <summary>
        /// 取消接待
        /// </summary>
        public ICommand CancelReceptionCmd { get; private set; }
        /// <summary>
        /// 主播接待视图
        /// </summary>
        public ITvGreetingsView View { get; set; }

        /// <summary>
        /// 等待时间(秒)
        /// </summary>
        public string WaitTime
        {
            get { return _waitTime; }
            set { SetProperty(ref _waitTime, value); }
        }
        /// <summary>
        /// 按钮状态
        /// </summary>
        public string BtnStatus
        {
            get { return _btnStatus; }
            set
            {
                if (_btnStatus != value)
                {
                    SetProperty(ref _btnStatus, value);
                }
            }
        }
        /// <summary>
        /// 是否接待中
        /// </summary>
        public bool IsReception
        {
            get { return _isReception; }
            set
            {
                if (_isReception != value)
                {
                    SetProperty(ref _isReception, value);
                }
            }
        }
        /// <summary>
        /// 是否隐藏控件
        /// </summary>
        public bool IsHide
        {
            get { return _isHide; }
            set
            {
                if (_isHide != value)
                {
                    SetProperty(ref _isHide, value);
                }
            }
        }

        public bool IsReceptionEnabled
        {
            get { return _isReceptionEnabled; }
            set { SetProperty(ref _isReceptionEnabled, value); }
        }
        public bool IsStartReception
        {
            get { return _isStartReception; }
            set { SetProperty(ref _isStartReception, value); }
        }
        public string TipsString
        {
            get { return _tipsString; }
            set
            {
                SetProperty(ref _tipsString, value);
            }
        }

        /// <summary>
        /// 取消预约发布需求
        /// </summary>
        private void CancelReceptionInvoke()
        {
            // Any exception thrown while sending is logged with its stack trace, and the dialog
            // stays open.
            try
            {
                if (_tvGreetingService == null) return;
                // A failed send only logs the message; the dialog closes only when
                // CancelReceptionReq is called with a reply.
                _tvGreetingService.UserCancelRefereeRequest(_player.Uid, ex =>
                {
                    OnExceptionAction(ex.Message);
                    // The timer is not stopped here. It stops when the view closes and calls
                    // ReSetTime.
                    return;
                }, CancelReceptionReq);
            }

            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client.CancelReceptionInvoke)Cancel Reception Invoke Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// 取消预约返回
        /// </summary>
        private void CancelReceptionReq(byte[] bytes)
        {
            // The reply starts with a header that is split off and decoded first; after the call,
            // bytes holds what is left for the body.
            var header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var result = new RespHeader();
            result.Deserialize(ref header);
            // For a non-200 code the remaining bytes are read as an RpcError body and only logged,
            // so the user sees no error.
            if (result.Code != 200)
            {
                RpcRespone<RpcError> body = new RpcRespone<RpcError>();
                body.Deserialize(ref bytes);
                //错误输出
                Loger.ErrorFormat("(Client.CancelReceptionReq)Cancel Reception Req Exception. {0}", body.Body.ErrorMsg);
            }
            // The dialog closes whatever the result code was. With no View set, the reply changes
            // nothing on screen.
            if (View != null)
            {
                View.CloseTvGreetingsView();
            }
        }

        /// <summary>
        /// 用户发布预约需求
        /// </summary>
        private void NeedReceptionInvoke()
        {
            try
            {
                // The countdown starts before the request is sent, so it runs even if sending
                // throws or the server rejects the request.
                _dispatcherTimer.Start();
                // After ReSetTime has set the timer to null, the Start call above throws, and the
                // catch below logs it.
                if (_tvGreetingService == null) return;
                _tvGreetingService.ReleaseReception(_player.Uid, ex =>
                {
                    OnExceptionAction(ex.Message);
                    return;
                }, NeedReceptionResp);
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client.NeedReceptionInvoke)Need Reception Invoke Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// 发布预约需求返回
        /// </summary>
        private void NeedReceptionResp(byte[] bytes)
        {
            // The header is decoded the same way as in CancelReceptionReq.
            var header = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var result = new RespHeader();
            result.Deserialize(ref header);
            // Code 200 only logs success; the countdown and button state stay under OnTick's
            // control either way.
            if (result.Code == 200)
            {
                Loger.Info("(Client.NeedReceptionResp)Need Reception Resp Info." + _player.UserName + "发布接待需求成功");
                return;
            }
            // On any other code the rest of the bytes are read as an RpcError and its ErrorMsg is
            // logged.
            RpcRespone<RpcError> body = new RpcRespone<RpcError>();
            body.Deserialize(ref bytes);
            Loger.ErrorFormat("(Client.NeedReceptionResp)Need Reception Resp Exception. {0}", body.Body.ErrorMsg);
        }

        /// <summary>
        /// 重置计时器
        /// </summary>
        public void ReSetTime()
        {
            // Stopping, unsubscribing OnTick and dropping the timer mean no tick can update this
            // view model after its window closes.
            _dispatcherTimer.Stop();
            _dispatcherTimer.IsEnabled = false;
            _dispatcherTimer.Tick -= OnTick;
            // From here on _dispatcherTimer is null, so this must be the last call made on the
            // view model.
            _dispatcherTimer = null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            BtnStatus = "需要";
            // 30 is the countdown start. OnTick lowers it by one each second and sets it back to
            // 30 when it expires.
            _count = 30;
            IsReceptionEnabled = true;
            IsHide = true;
            // The timer is created only when it does not exist yet. OnTick is added each time Init
            // runs, and only the constructor calls it.
            _dispatcherTimer = _dispatcherTimer ?? (_dispatcherTimer = new DispatcherTimer());
            _dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            _dispatcherTimer.Tick += OnTick;
        }

        /// <summary>
        /// OnTick
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // Trace from 30: the first tick shows 29 and the count keeps falling. The tick that
            // finds 1 is the 30th tick, about 30 seconds after start, and it takes the else
            // branch.
            if (_count != 1)
            {
                _count = _count - 1;
                BtnStatus = "等待";
                WaitTime = _count.ToString();
                IsReception = true;
                IsHide = false;
                // The need action is disabled for the whole countdown, so the user cannot restart
                // the timer or resend the request mid-wait.
                IsReceptionEnabled = false;
            }
            else
            {
                // The timer stops, and the fields are set back so that the next click starts a new
                // 30-second wait and sends a new release request.
                _dispatcherTimer.Stop();
                //如果计算到0的话，提示重新获取
                BtnStatus = "继续等待";
                _count = 30;
                // WaitTime is cleared, not set to 0, so no number shows while idle.
                WaitTime = string.Empty;
                IsHide = true;
                IsReceptionEnabled = true;
                IsReception = false;
                TipsString = "暂无空闲主播，如需还要接待，请点击继续等待。";
            }
        }
        /// <summary>
        /// 事件
        /// </summary>
        /// <param name="message"></param>
        private void OnExceptionAction(string message)
        {
            // Both the release and the cancel send failures come here, so this log text does not
            // say which request failed.
            Loger.ErrorFormat("(Client)Release Reception Exception. {0}", message);
        }
    }
}
