/*
 * Checks a numeric tournament password before registration. The bound RacePwd only accepts digits.
 * SubmitRacePwdInvoke checks the length and sends the password together with the shared
 * RaceData.RaceId. On success the reply handler marks the password as checked in RaceData and
 * raises RequestClose; on failure it shows the server's error and clears the input. The dialog
 * closes only through RequestClose, so its owner has to subscribe.
 */
using System;
using System.Text.RegularExpressions;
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

namespace FenneNia.Race.ViewModels
{
    public class RaceRegisterPwdViewModel : BindableBase, ICloseable
    {
         #region Fields

        private string _racePwd;
        private string _resDescription;
        
        private readonly IWholeRaceService _wholeRaceService;

        #endregion Fields

        #region Constructors

        public RaceRegisterPwdViewModel()
        {
            _wholeRaceService = new WholeRaceService();
            this.SubmitRacePwdCommand = new RelayCommand(SubmitRacePwdInvoke);
        }

        #endregion Constructors

        #region Properties

        public event EventHandler<EventArgs> RequestClose;

        public string RacePwd 
        { 
            get { return _racePwd; } 
            set 
            {
                // Input containing a non-digit is dropped and the previous value stays. For
                // example, "12a" is ignored, while "" and "123456" are stored.
                if (IsRightFormat(value))
                {
                    this.SetProperty(ref _racePwd, value, "RacePwd"); 
                }
            } 
        }

        public ICommand SubmitRacePwdCommand { get; set; }

     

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
        #region Private Methods
        
        private void SubmitRacePwdInvoke()
        {
            if (string.IsNullOrEmpty(this.RacePwd))
            {
                this.ResDescription = "赛事密码不能为空";
                return;
            }

            // The setter has already filtered out non-digits, so only length is left to check
            // here. "12345" is refused; six or more digits are sent.
            if (this.RacePwd.Length < 6)
            { 
                this.ResDescription = "赛事密码不足6位，请重新输入";
                return;
            }

            try
            {
                // The error callback and the catch both log and show a message to the user.
                // A reply with a non-200 code shows the server's error.
                _wholeRaceService.CheckRaceRegisterPwd(RaceData.RaceId,this.RacePwd, ex => OnExceptionAction(ex.Message), RaceRegisterPwdAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }


        private void RaceRegisterPwdAction(Byte[] bytes)
        {
            // Reads the header from a fixed slice of the reply (arguments 4 and 18). Only code 200
            // counts as a correct password.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);

            var header = new RespHeader();

            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                // Set before closing so code that reads RaceData after the dialog sees the check
                // as passed. Nothing in this class ever resets it.
                RaceData.CheckRacePwd = true;
                // Without a subscriber the flag is still set, but the dialog stays open.
                if (this.RequestClose != null)
                {
                    // Raised on the UI dispatcher, since the reply callback may run on another
                    // thread.
                    Application.Current.Dispatcher.Invoke(() => this.RequestClose(this, EventArgs.Empty));
                }
            }
            else
            {
                var error = new RpcRespone<RpcError>();
                error.Deserialize(ref bytes);

                this.ResDescription = error.Body.ErrorMsg;
                Loger.ErrorFormat("(Race)Race Register Pwd Exception. {0}", error.Body.ErrorMsg);
                // Empty text passes IsRightFormat, so this really clears the stored password and
                // the user must type it again.
                this.RacePwd = "";
            }
        }

        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Race)Race Register Pwd Model Action Exception. {0}", message);
            this.ResDescription = "赛事密码验证失败，请稍后重试";
        }

        /// <summary>
        /// 判断是否为数字
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns> true-为纯数字,false-不为纯数字 </returns>
        private bool IsRightFormat(string strContent)
        {
            // Null or empty returns true so the field can be cleared. Otherwise only ASCII 0-9
            // match the pattern, so spaces or full-width digits fail.
            if (!string.IsNullOrEmpty(strContent))
            {
                if (!Regex.IsMatch(strContent, @"^[0-9]*$"))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Private Methods
    }
}
