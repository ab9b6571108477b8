/*
 * Runs a thirty-second match-ready countdown and exposes ready and cancel commands to the view.
 * TimeStart resets RemainingTime and starts a one-second dispatcher timer, and each tick
 * decrements it until zero runs the cancel command. Ready sets IsReady, swaps the button text and
 * sends an "HsReadyGame" message. Cancel stops the timer, sends "HsCancelGame", raises
 * RequestClose and sends an "HsChangeRegion" message. TimeStop dereferences the timer, so it needs
 * a prior TimeStart.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;

namespace FenneNia.Hearthstone.ViewModels
{
    class MatchReadyViewModel : BindableBase, ICloseable
    {
        private const int TotalTime = 30;
        private const string StrReady = "准备";
        private const string StrReadied = "已准备";
        private int _remainingTime = TotalTime;
        /// <summary>
        /// Created on each TimeStart and unsubscribed in TimeStop.
        /// </summary>
        private DispatcherTimer _timer;
        private bool _isReady;
        private string _readyBtnText = StrReady;
        #region Commands

        public ICommand ReadyCmd { get; set; }
        public ICommand CancelCmd { get; set; }

        #endregion

        #region ICloseable Members

        public event EventHandler<EventArgs> RequestClose;

        #endregion

        public MatchReadyViewModel()
        {
            // Both commands share CanExcute, so once ReadyInvoke sets the text to StrReadied, both
            // report that they cannot execute.
            ReadyCmd = new RelayCommand(ReadyInvoke, CanExcute);
            CancelCmd = new RelayCommand(CancelInvoke, CanExcute);
        }

        #region Public Member

        public int RemainingTime
        {
            get { return _remainingTime; }
            set { SetProperty(ref _remainingTime, value); }
        }

        public string ReadyBtnText
        {
            get { return _readyBtnText; }
            set { SetProperty(ref _readyBtnText, value); }
        }

        public bool IsReady
        {
            get { return _isReady; }
            set
            {
                SetProperty(ref _isReady, value);
                // IsNotReady is computed from IsReady and has no setter, so its change
                // notification is raised here.
                OnPropertyChanged(() => IsNotReady);
            }
        }

        public bool IsNotReady
        {
            get { return !IsReady; }
        }

        public void TimeStart()
        {
            RemainingTime = TotalTime;
            _timer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            _timer.Tick += this.TimerOnTick;
            _timer.Start();
        }

        public void TimeStop()
        {
            _timer.Stop();
            _timer.IsEnabled = false;
            _timer.Tick -= this.TimerOnTick;
            RemainingTime = 0;
        }

        #endregion

        #region Private Member

        private void ReadyInvoke()
        {
            IsReady = true;
            ReadyBtnText = StrReadied;
            Messenger.Default.Send(string.Empty, "HsReadyGame");
        }

        private void CancelInvoke()
        {
            // The countdown stops first, which also sets RemainingTime to 0 before the close
            // notifications go out.
            TimeStop();
            // 通知服务器我要取消了
            Messenger.Default.Send(string.Empty, "HsCancelGame");
            // 关闭匹配窗口
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
            Messenger.Default.Send("游戏入口","HsChangeRegion");
        }

        private bool CanExcute()
        {
            // This compares the button text rather than IsReady, so the two must change together,
            // as in ReadyInvoke.
            return string.Equals(ReadyBtnText, StrReady);
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            RemainingTime -= 1;
            // For example, starting at 30, the thirtieth tick reaches 0 and cancels.
            if (RemainingTime == 0)
            {
                CancelCmd.Execute(null);
            }
        }

        #endregion
    }
}
