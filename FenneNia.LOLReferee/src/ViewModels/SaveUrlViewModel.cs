/*
 * Backs a dialog that edits the web URL held in the shared RefereeData. On construction it shows
 * the cached URL, or, if none is cached, requests the referee config from the setting service and
 * fills WebUrl from the reply. The save command sends the URL together with
 * RefereeData.SetUrlType. Replies arrive as raw bytes: a response header is decoded first, and its
 * code decides whether the rest is read as a success body or as an RpcError. A 200 reply caches
 * the URL; a failed reply shows and logs the error message.
 */
using System;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.WPFHelper;
using FenneNia.LOLReferee.Common;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.Services;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOLReferee.ViewModels
{
    class SaveUrlViewModel : BindableBase, ICloseable
    {
        public SaveUrlViewModel()
        {
            _settingService = new SettingService();
            SaveUrlCmd = new RelayCommand(SaveUrlInvoke);
            // Runs after the service is assigned, because InitData may call it.
            InitData();
        }

        private string _webUrl;

        private bool _isShowResult;

        private string _resDescription;

        private readonly ISettingService _settingService;

        public event EventHandler<EventArgs> RequestClose;

        public ICommand SaveUrlCmd { get; set; }

        public string WebUrl
        {
            get { return _webUrl; }
            set
            {
                SetProperty(ref _webUrl, value, "WebUrl");
            }
        }

        public bool IsShowResult
        {
            get { return _isShowResult; }
            set
            {
                SetProperty(ref _isShowResult, value, "IsShowResult");
            }
        }

        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty(ref _resDescription, value, "ResDescription");
            }
        }

        private void InitData()
        {
            // A URL already cached in RefereeData skips the request entirely.
            if (!string.IsNullOrEmpty(RefereeData.WebUrl))
            {
                WebUrl = RefereeData.WebUrl;
                return;
            }
            // Transport exceptions go to OnExceptionAction, and decoded replies go to
            // GetSettingAction.
            _settingService.GetRefereeConfigReq(ex => OnExceptionAction(ex.Message),GetSettingAction);
        }

        private void SaveUrlInvoke()
        {
            // Hides any earlier error before each attempt. An empty URL then ends the command
            // without sending anything.
            IsShowResult = false;
            if(string.IsNullOrEmpty(WebUrl))
                return;
            
            // Only types 1 and 2 send a request; any other SetUrlType does nothing.
            if (RefereeData.SetUrlType == 1)
            {
                _settingService.SetRefereeConfigReq(WebUrl, RefereeData.SetUrlType, ex => OnExceptionAction(ex.Message),OnSetSettingAction);
            }
            else if (RefereeData.SetUrlType == 2 && !string.IsNullOrEmpty(WebUrl))
            {
                _settingService.SetRefereeConfigReq(WebUrl, RefereeData.SetUrlType, ex => OnExceptionAction(ex.Message), OnSetSettingAction);
                var msg = new SetTvStationMsg
                {
                    TvOpenType = EnumTvOpenType.Relive,
                    IsStartFighting = false,
                };
                // The TV station message is sent right after the request is issued, without
                // waiting for its reply.
                Messenger.Default.Send(msg, "TvSetStatusMsg");
            }
        }

        /// <summary>
        /// Shared handler for exceptions from both get and set requests; it clears the URL field
        /// and shows the message.
        /// </summary>
        private void OnExceptionAction(string message)
        {
            WebUrl = string.Empty;
            IsShowResult = true;
            ResDescription = message;
        }

        #region PrivateMethod

        private void GetSettingAction(byte[] bytes)
        {
            // Only a slice of the reply is decoded as the header; the whole array is then
            // deserialized again as the typed response chosen by the header code.
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == 200)
            {
                var resp = new RpcRespone<GetRefereeSettingResp>();
                resp.Deserialize(ref bytes);
                WebUrl = resp.Body.Url;
                // Caching here lets later dialogs take the early return in InitData.
                RefereeData.WebUrl = WebUrl;
            }
            else
            {
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                IsShowResult = true;
                ResDescription = resp.Body.ErrorMsg;
                Loger.ErrorFormat("(LOLReferee)Get URL Failed. {0}", resp.Body.ErrorMsg);
            }
        }

        private void OnSetSettingAction(byte[] bytes)
        {
            var buffer = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref buffer);
            if (header.Code == 200)
            {
                // The URL is cached only after the server accepts it.
                RefereeData.WebUrl = WebUrl;
                if (RequestClose != null)
                {
                    // RequestClose is raised through the application dispatcher, so the window
                    // closes on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RequestClose(this, EventArgs.Empty);
                    });
                }
            }
            else
            {
                var resp = new RpcRespone<RpcError>();
                resp.Deserialize(ref bytes);
                // Unlike a failed get, a failed save also clears the URL the user entered.
                WebUrl = string.Empty;
                IsShowResult = true;
                ResDescription = resp.Body.ErrorMsg;
                Loger.ErrorFormat("(LOLReferee)Set URL Failed. {0}", resp.Body.ErrorMsg);
            }
        }

        #endregion
    }
}
