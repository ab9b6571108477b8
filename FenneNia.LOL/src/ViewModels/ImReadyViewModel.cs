/*
 * Runs the ready check before a match: a 30-second countdown, a ready button that sends status 1
 * and a cancel button that sends status 0 through ImReadyService. Server notices received through
 * MessageManager either close the window (room created, referee received, match cancelled) or,
 * when all players have confirmed, restart the countdown while waiting for a referee. Closing is
 * signalled through RequestClose. Replies and notices are parsed by reading the RespHeader first,
 * and the RpcError body only when the code is not 200.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenneNia.Domain.Entity;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOL.ViewModels
{
    public class ImReadyViewModel : LoLViewModelBase
    {
        private readonly IImReadyService _imReadyService;
        string _myButText;
        bool _cancelIsEnabled;
        int _second;
        string _titleContent;
        private ICommand _determineCommand;
        private ICommand _cancelCommand;

        public string ButText
        {
            get { return _myButText; }
            set
            {
                if (_myButText == value)
                {
                    return;
                }

                _myButText = value;

                OnPropertyChanged(() => ButText);
            }
        }
        public bool CancelIsEnabled
        {
            get
            {
                return _cancelIsEnabled;
            }
            set
            {
                if (_cancelIsEnabled == value)
                {
                    return;
                }
                _cancelIsEnabled = value;
                OnPropertyChanged(() => CancelIsEnabled);
            }
        }
        public int Second
        {
            get
            {
                return _second;
            }
            set
            {
                if (_second == value)
                {
                    return;
                }
                _second = value;
                OnPropertyChanged(() => Second);
            }
        }
        public string TitleContent
        {
            get
            {
                return _titleContent;
            }
            set
            {
                if (_titleContent == value)
                {
                    return;
                }
                _titleContent = value;
                OnPropertyChanged(() => TitleContent);
            }
        }

        /// <summary>
        /// True while the player is still being asked; if the countdown expires while it is true,
        /// the view is told to open GetReadyToWar. NotifyUsersAllConfirmAction clears it, so a
        /// later expiry only closes the window.
        /// </summary>
        public bool IsType { get; set; }

        /// <summary>
        /// The button text changes to ready before the server answers. If the reply is not 200,
        /// ConfirmReadyCallback puts the text back and re-enables cancel.
        /// </summary>
        public ICommand DetermineCommand
        {
            get
            {
                return _determineCommand ??
                    (_determineCommand = new RelayCommand(() =>
                    {
                        //准备按钮
                        ButText = "已准备";
                        _imReadyService.ConfirmReady(ConfirmReadyCallback, UserInfo.MatchId, 1);
                    }));
            }
        }
        /// <summary>
        /// The window closes only after a 200 reply, in CancelCallback.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ??
                    (_cancelCommand = new RelayCommand(() =>
                    {
                        _imReadyService.ConfirmReady(CancelCallback, UserInfo.MatchId, 0);
                    }));
            }
        }


        /// <summary>
        /// Raised with null sender and arguments by countdown expiry, the close notices and a
        /// successful cancel.
        /// </summary>
        public event EventHandler RequestClose;
        private readonly DispatcherTimer _secondTimer;

        public ImReadyViewModel()
        {
            _imReadyService = new ImReadyService();

            IsType = true;
            CancelIsEnabled = true;
            ButText = "准备";
            TitleContent = "是否进入游戏";
            Second = 30;

            if (_secondTimer != null)
            {
                _secondTimer.Stop();
                _secondTimer = null;
            }

            _secondTimer = new DispatcherTimer {
                //间隔1秒
                Interval = new TimeSpan(0, 0, 0, 1)
            };

            _secondTimer.Tick +=
                delegate
                {
                Second -= 1;

                // The check is Second < 0, so starting from 30 the window closes on the 31st tick,
                // when Second goes from 0 to -1, about 31 seconds after start.
                if (Second < 0)
                {
                    //如果是报名人则自动跳转
                    if (IsType)
                    {
                        Loger.Info("(LOL)30Second End");
                        // If the countdown expires before all players confirmed, the player is
                        // sent back to the GetReadyToWar view before the window closes.
                        MessageManager.SendMessage("LolOpenView", "GetReadyToWar");
                    }

                                   _secondTimer.Stop();
                    if (RequestClose != null)
                     RequestClose(null, null);
                }
            };
            Loger.Info("(LOL)30Second Start");
            _secondTimer.Start();
            // The notice handlers make their UI changes through
            // Application.Current.Dispatcher.Invoke. The first three close the window on a 200
            // code, and the last starts the wait for a referee.
            MessageManager.HandleMessage<byte[]>("NotifyRoomCreatedMsg", CloseWinAction);//裁判接单消息
            MessageManager.HandleMessage<byte[]>("NotifyRefereeReceiveSuccessMsg", CloseWinAction);//裁判接单消息
            MessageManager.HandleMessage<byte[]>("NotifyMatchCancelMsg", CloseWinAction);//比赛取消消息
            MessageManager.HandleMessage<byte[]>("NotifyUsersAllConfirmMsg", NotifyUsersAllConfirmAction);//比赛人全部确认准备进入
        }
         
        /// <summary>
        /// Ignores notices unless the user's game type is CF or LOL. On a 200 code the timer keeps
        /// running, but Second is reset to 30 and IsType is cleared, so the next expiry closes the
        /// window without opening GetReadyToWar.
        /// </summary>
        private void NotifyUsersAllConfirmAction(byte[] bytes)
        {
            //比赛类型(0、1)
            if (UserInfo.UserModel.GameType != Domain.EnumGameType.CF &&
                UserInfo.UserModel.GameType != Domain.EnumGameType.LOL)
                return;
            // The header is read from the part of the buffer that BytesReader.ReadBuffer returns
            // for 4 and 18. The whole buffer is decoded as an RpcError only when the code is not
            // 200.
            var content = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref content);

            //header.Code 状态码： 正常200
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                 IsType = false;
                 Second = 30;
                 TitleContent = "等待裁判接入。";
                });
            }
            else
            {
                var re = new RpcRespone<RpcError>();
                re.Deserialize(ref bytes);
                ResDescription = re.Body.ErrorMsg;
            }

        }

        /// <summary>
        /// Uses the same game-type filter as above. On a 200 code it stops the timer and raises
        /// RequestClose without sending GetReadyToWar, so a created room, referee notice or
        /// cancelled match never sends the player back.
        /// </summary>
        private void CloseWinAction(byte[] bytes)
        {
            //比赛类型(0、1)
            if (UserInfo.UserModel.GameType != Domain.EnumGameType.CF &&
                UserInfo.UserModel.GameType != Domain.EnumGameType.LOL)
                return;

            var content = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref content);

            //header.Code 状态码： 正常200
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                _secondTimer.Stop();
                if (RequestClose != null)
                    RequestClose(null, null);
                });
            }
            else
            {
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ResDescription = response.Body.ErrorMsg;
            }

        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="bytes"></param>
        private void CancelCallback(byte[] bytes)
        {
            var content = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref content);

            // Unlike the notice handlers, this reply is not filtered by game type. On 200 it sends
            // GetReadyToWar and closes; otherwise it stores the server's error message.
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _secondTimer.Stop();
                    MessageManager.SendMessage("LolOpenView", "GetReadyToWar");
                    if (RequestClose != null)
                        RequestClose(null, null);
                });
            }
            else
            {
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ResDescription = response.Body.ErrorMsg;
            }
        }

        private void ConfirmReadyCallback(byte[] bytes)
        {
            var content = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref content);

            // A confirmed ready locks the cancel button, so the player cannot back out once the
            // server has accepted it.
            if (header.Code == 200)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CancelIsEnabled = false;
                });
            }
            else
            {
                // On failure the button text and cancel button are restored before the error is
                // shown.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ButText = "准备";
                    CancelIsEnabled = true;
                });
                var response = new RpcRespone<RpcError>();
                response.Deserialize(ref bytes);
                ResDescription = response.Body.ErrorMsg;
            }
        }
    }
}
