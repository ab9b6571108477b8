/*
 * Loads the current race's team registrations from the server when the view model is constructed
 * and exposes them as a bindable collection of teams with their members. The constructor starts
 * the request through RaceDetailsService. The response callback reads the status code from the
 * header. On 200 it converts each team on the UI dispatcher; otherwise it assigns the server's
 * error text to ResDescription, whose setter shows a message box and then raises RequestClose.
 * Request and setup exceptions are only logged, so the window stays open in those cases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;
using FenneNia.Race.Models;
using FenneNia.Race.Services;
using FenneNia.Resources;
using FenneNia.UI.Controls;

namespace FenneNia.Race.ViewModels
{
    public class CheckRegistrationViewModel : BindableBase, ICloseable
    {
        #region Variable

        private ObservableCollection<CheckRegistrationModel> _registrationCollection;
        private IRaceDetailsService _raceDetailsService;
        private string _resDescription;

        #endregion

        #region Constructor

        public CheckRegistrationViewModel()
        {
            Init();
        }

        #endregion

        #region Event

        /// <summary>
        /// 返回通知(消息弹出框关闭之后发送返回通知并关闭windows)
        /// </summary>
        public event EventHandler<EventArgs> RequestClose;

        #endregion

        /// <summary>
        /// 返回消息
        /// </summary>
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value);
                // BeginInvoke queues the message box and the close request on the UI thread,
                // because this setter runs from the network response callback. The queued work
                // runs on every assignment, even when the value is unchanged.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show(value);
                    if (RequestClose != null)
                        RequestClose(this, EventArgs.Empty);
                }));
            }
        }

        /// <summary>
        /// 报名明细集合
        /// </summary>
        public ObservableCollection<CheckRegistrationModel> RegistrationCollection
        {
            // The collection is created lazily on first access, so bindings, Clear and Add never
            // meet a null collection.
            get { return _registrationCollection ?? (_registrationCollection = new ObservableCollection<CheckRegistrationModel>()); }
        }


        #region Function

        /// <summary>
        /// 初始加载方法
        /// </summary>
        private void Init()
        {
            try
            {
                _raceDetailsService = new RaceDetailsService();
                // RaceData.RaceId selects the race. The error callback receives an exception but
                // passes on only its message.
                _raceDetailsService.GetViewRegistration(RaceData.RaceId, ex => OnExceptionAction(ex.Message), ViewRegistrationRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        #region ActionCallback

        /// <summary>
        /// 查看赛事报名返回
        /// </summary>
        /// <param name="bytes"></param>
        private void ViewRegistrationRespAction(byte[] bytes)
        {
            // The 18 bytes starting at offset 4 are parsed as the response header. Its Code
            // decides whether the bytes are deserialized as a ViewRegistrationResp body or as an
            // RpcError body.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                var respone = new RpcRespone<ViewRegistrationResp>();
                respone.Deserialize(ref bytes);
                var bodyList = respone.Body;
                // A missing or empty team list returns before Clear, so any teams already shown
                // stay in the collection.
                if (bodyList == null || bodyList.TeamInfoList == null || bodyList.TeamInfoList.Count == 0)
                    return;
                // Invoke runs synchronously on the UI thread, because changes to a bound
                // ObservableCollection must be made on the dispatcher thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RegistrationCollection.Clear();
                    foreach (var temInfo in bodyList.TeamInfoList)
                    {
                        var result = ConvertToTeamInfoModel(temInfo);
                        if (result != null)
                            RegistrationCollection.Add(result);
                    }
                });
            }
            else
            {
                var respone = new RpcRespone<RpcError>();
                respone.Deserialize(ref bytes);
                // This assignment is what triggers the message box and then the window close.
                ResDescription = respone.Body.ErrorMsg;
                Loger.ErrorFormat("(Race)View Registration Resp Action Exception. {0}", respone.Body.ErrorMsg);
            }
        }

        #endregion

        #region HelpFun

        public CheckRegistrationModel ConvertToTeamInfoModel(RegisterTeamInfo teamInfo)
        {
            // Returning null lets the caller skip a null team instead of adding it.
            if (teamInfo == null)
                return null;

            var model = new CheckRegistrationModel
            {
                TeamId = teamInfo.TeamId,
                TeamTitle = teamInfo.TeamName,
                QqNumber = teamInfo.TeamLeaderQq,
                PhoneNumber = teamInfo.TeamLeaderPhone,
                TeaMenmberses = new List<Menmbers>()
            };

            foreach (var userInfo in teamInfo.UserInfoList)
            {
                var menmbers = new Menmbers
                {
                    MembersName = userInfo.UserName,
                    MembersNiceName = userInfo.GameName,
                    AvatarId = userInfo.AvatarId,
                    HeadPortrait = PlayerAvatarConverter.GetAvatarByAvatarId(userInfo.AvatarId)
                };
                model.TeaMenmberses.Add(menmbers);
            }

            return model;
        }

        /// <summary>
        /// 异常处理UI提示
        /// </summary>
        /// <param name="message">异常描述</param>
        private void OnExceptionAction(string message)
        {
            // This only writes to the log. Unlike a server error, it shows nothing and does not
            // close the window.
            Loger.ErrorFormat("(Race)Check Registration Model Action Exception. {0}", message);
        }

        #endregion

        #endregion
    }
}
