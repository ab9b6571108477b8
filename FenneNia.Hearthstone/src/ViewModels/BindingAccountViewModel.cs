/*
 * Backs the binding dialog. RelaAccountCmd sends the entered account through the relation-account
 * service. The reply callback reads a response header, then reads either a bind result or an RPC
 * error. On success the text box is disabled and the view's dialog result is set to true. On any
 * failure the message is shown in the error colour, and a three-second DispatcherTimer then hides
 * it. View must be assigned from outside for success or exceptions to reach the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.Services;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageResp;

namespace FenneNia.Hearthstone.ViewModels
{
    class BindingAccountViewModel:BindableBase,ICloseable
    {
        private bool _isBtnEnable = true;
        private bool _isTextEnable = true;
        private bool _isShowResult;
        private string _battleAccount;
        private string _resDescription;

        private DispatcherTimer _timer;
        private Brush _textColor;
      
        /// <summary>
        /// One shared brush is used for every failure message and as the fallback value of
        /// TextColor.
        /// </summary>
        private readonly Brush _errorColor = new SolidColorBrush(Color.FromRgb(154, 25, 45));
        private readonly IRelaAccountService _bindingAccountService;
       

        public event EventHandler<EventArgs> RequestClose;
       
        /// <summary>
        /// Assigned by whoever opens the dialog; while null, a successful bind only disables the
        /// text box and exception messages are dropped.
        /// </summary>
        public IBindingAccountView View { get; set; }

        public BindingAccountViewModel()
        {
            InitTimer();
            _bindingAccountService=new RelaAccountService();

            RelaAccountCmd = new RelayCommand(RelaAccountInvoke);
        }


        /// <summary>
        /// 绑定账号命令
        /// </summary>
        public ICommand RelaAccountCmd { get; set; }

        public string BattleAccount
        {
            get { return _battleAccount; }
            set { SetProperty(ref _battleAccount, value, "BattleAccount");}
        }

        public bool IsBtnEnable
        {
            get { return _isBtnEnable; }
            set { SetProperty(ref _isBtnEnable, value, "IsBtnEnable"); }
        }

        public bool IsTextEnable
        {
            get { return _isTextEnable; }
            set { SetProperty(ref _isTextEnable, value, "IsTextEnable"); }
        }

        public bool IsShowResult
        {
            get { return _isShowResult; }
            set { SetProperty(ref _isShowResult, value, "IsShowResult"); }
        }

        public string ResDescription
        {
            get { return _resDescription; }
            set { SetProperty(ref _resDescription, value, "ResDescription");}
        }

        public Brush TextColor
        {
            // An unset colour falls back to the error brush on first read, with no change
            // notification for that assignment.
            get { return _textColor ?? (_textColor = _errorColor); }
            set { SetProperty(ref _textColor, value, "TextColor");}
        }


        private void InitTimer()
        {
            // The timer is created stopped and only started by ShowResDescription, so a message
            // stays visible for about three seconds.
            _timer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = TimeSpan.FromSeconds(3) };
            _timer.Stop();
            _timer.Tick += HideResDescription;
        }

        /// <summary>
        /// Stops the timer after clearing the message, so each ShowResDescription produces a single
        /// tick.
        /// </summary>
        private void HideResDescription(object sender, EventArgs e)
        {
            IsShowResult = false;
            ResDescription = string.Empty;
            _timer.Stop();
        }

        private void ShowResDescription(string msg)
        {
            IsShowResult = true;
            ResDescription = msg;
            _timer.Start();
        }

        private void RelaAccountInvoke()
        {
            // The exception callback passes on only the exception's message; the reply bytes go to
            // BindingAccountResp.
            _bindingAccountService.BindingAccountReq(BattleAccount, ex => OnExceptionAction(ex.Message), BindingAccountResp);
        }

        /// <summary>
        /// 用户绑定回复
        /// </summary>
        /// <param name="bytes"></param>
        private void BindingAccountResp(byte[] bytes)
        {
            // A fixed slice of the reply is read as the header, while the body types below
            // deserialize from the whole buffer.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);

            // A header code other than 200 means the body is an RpcError rather than a bind
            // result.
            if (header.Code == 200)
            {
                var resp = new RpcRespone<BindGameAccountInfoArgsResp>();
                resp.Deserialize(ref bytes);
                // The body carries its own code; 200 here means the binding itself succeeded,
                // anything else is shown as the generic failure text.
                if (resp.Body.Code == 200)
                {
                    IsTextEnable = false;

                    if (View == null) return;
                    // 设置 DialogResult 即已关闭窗口
                    View.SetDialogResult(true);
                }
                else
                {
                    TextColor = _errorColor;
                    ShowResDescription("您的绑定没有成功，可能的原因如下：\n1.ID已经被其他账号绑定过\n2.游戏ID不存在\n3.如果是其他原因，请联系客服"); 
                }
            }
            else
            {
                var errorResp=new RpcRespone<RpcError>();
                errorResp.Deserialize(ref bytes);

                TextColor = _errorColor;
                ShowResDescription(errorResp.Body.ErrorMsg);
                Loger.ErrorFormat("(Hs)Binding Account Failed. {0}", errorResp.Body.ErrorMsg);
            }
        }

        private void OnExceptionAction(string message)
        {
            // Without a view nothing is shown or logged.
            if (View == null) return;

            TextColor = _errorColor;
            ShowResDescription(message);
            Loger.ErrorFormat("(Hs)Get Match Models Exception. {0}", message);
        }

    }
}
