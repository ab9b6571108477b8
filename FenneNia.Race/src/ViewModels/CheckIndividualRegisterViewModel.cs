/*
 * Loads the players registered individually for the current tournament into a bindable list, and
 * shows server errors to the user. Construction calls Refresh, which clears the list and asks a
 * new race details service for the registrations of RaceData.RaceId. The reply callback parses a
 * header. On code 200 it converts each player into a model on the UI dispatcher; otherwise it sets
 * ResDescription, whose setter shows the message and then raises RequestClose. Call and transport
 * failures are only logged.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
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
    public class CheckIndividualRegisterViewModel : BindableBase, ICloseable
    {
        private ObservableCollection<IndividualRegisterModel> _checkRegisterLst;
        private IRaceDetailsService _raceDetailsService;
        private string _resDescription;

        public CheckIndividualRegisterViewModel()
        {
            Refresh();
        }
        public event EventHandler<EventArgs> RequestClose;

        #region Properties
        /// <summary>
        /// Created lazily so it is never null, and always the same instance, so it is cleared and
        /// refilled rather than replaced.
        /// </summary>
        public ObservableCollection<IndividualRegisterModel> CheckRegisterLst
        {
            get { return _checkRegisterLst ?? (_checkRegisterLst = new ObservableCollection<IndividualRegisterModel>()); }
        }

        public string ResDescription
        {
            get { return _resDescription; }
            // Every assignment, even of an unchanged value, queues a message box followed by
            // RequestClose; BeginInvoke returns at once, so the setter's caller does not wait for
            // the modal box.
            set
            {
                SetProperty(ref _resDescription, value);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MetroMessageBox.Show(value);
                    if (RequestClose != null)
                    {
                        RequestClose(this, EventArgs.Empty);
                    }
                }));
            }
        }
        #endregion

        #region Method
        public void Refresh()
        {
            // Clearing first keeps a repeated Refresh from adding the same players twice, since
            // Init only appends.
            Release();
            Init();
        }

        public void Release()
        {
            CheckRegisterLst.Clear();
        }

        void Init()
        {
            try
            {
                _raceDetailsService = new RaceDetailsService();
                // Errors from the error callback and exceptions thrown while starting the call
                // both end in OnExceptionAction, which only logs, so the user sees an empty list.
                _raceDetailsService.GetViewIndividualRegistration(RaceData.RaceId, ex => { OnExceptionAction(ex.Message); },
                    ViewIndividualRegistrationRespAction);
            }
            catch (Exception ex)
            {
                OnExceptionAction(ex.Message);
            }
        }

        private void ViewIndividualRegistrationRespAction(byte[] bytes)
        {
            // The header is parsed from its own slice; the whole buffer is then deserialised again
            // as either the typed reply or an error.
            byte[] bytesCode = BytesReader.ReadBuffer(ref bytes, 4, 18);

            RespHeader header = new RespHeader();
            header.Deserialize(ref bytesCode);

            if (header.Code == 200)
            {
                RpcRespone<ViewIndividualRegistrationResp> respData = new RpcRespone<ViewIndividualRegistrationResp>();
                respData.Deserialize(ref bytes);

                var body = respData.Body;
                // A missing body or an empty list returns without touching the collection or
                // showing anything.
                if (body == null || body.HearthStoneApplyList == null || body.HearthStoneApplyList.Count == 0)
                {
                    return;
                }

                // Invoke runs the adds on the dispatcher and waits for them to finish.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (RegisterPlayerInfo playerInfo in body.HearthStoneApplyList)
                    {
                        IndividualRegisterModel playerInfoModel = ConvertToPlayerInfoModel(playerInfo);
                        if (playerInfoModel != null)
                            CheckRegisterLst.Add(playerInfoModel);
                    }
                }));
            }
            else
            {
                var errorInfo = new RpcRespone<RpcError>();
                errorInfo.Deserialize(ref bytes);

                ResDescription = errorInfo.Body.ErrorMsg;
                Loger.ErrorFormat("(Race)Check Individual Resp Action Exception. {0}", errorInfo.Body.ErrorMsg);
            }
        }

        private IndividualRegisterModel ConvertToPlayerInfoModel(RegisterPlayerInfo playerInfo)
        {
            // The model keeps both the raw avatar id and the image resolved from it.
            IndividualRegisterModel model = new IndividualRegisterModel()
            {
                NickName = playerInfo.UserName,
                Level = playerInfo.Level,
                AvatarId = playerInfo.AvatarId,
                Avatar = PlayerAvatarConverter.GetAvatarByAvatarId(playerInfo.AvatarId),
                QqNumber = playerInfo.TeamLeaderQq,
                PhoneNumber = playerInfo.TeamLeaderPhone,
            };

            return model;
        }

        private void OnExceptionAction(string message)
        {
            Loger.ErrorFormat("(Race)Check Individual Registration Model Action Exception. {0}", message);
        }
        #endregion
    }
}
