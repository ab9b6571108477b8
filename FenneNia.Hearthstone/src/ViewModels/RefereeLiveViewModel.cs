/*
 * Backs a referee live panel: a web view address and a set of gifts that can be sent for a match.
 * The constructor asks RewardService for the gift configuration right away.
 * GetRewardGiftConfigResp turns the reply into GiftConfigViewModel items and the selectable
 * amounts. The reward commands send a gift request for MatchId, and SendRewardGiftResp maps error
 * codes to message boxes shown through the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.UI.Controls;

namespace FenneNia.Hearthstone.ViewModels
{
    class RefereeLiveViewModel : BindableBase, IWorkSpace
    {
        #region Define
        private const string StrBlankUrl = "about:blank";
        #endregion

        #region Field
        private string _webUrl = StrBlankUrl;
        private bool _isRefereeLiveVisible;
        private bool _isRewardVisible;
        private ObservableCollection<GiftConfigViewModel> _giftConfigCollection;
        private List<int> _numberCollection;
        private int _currentGiftNumber;
        private string _matchId;

        #endregion

        #region Ctor

        /// <summary>
        /// The commands are created before the configuration request, so they exist even if the
        /// reply fails. GiftConfigCollection and NumberCollection stay null until a successful
        /// reply.
        /// </summary>
        public RefereeLiveViewModel()
        {
            RewardGiftCmd = new RelayCommand<GiftConfigViewModel>(RewardGift);
            RewardOneGiftCmd = new RelayCommand<GiftConfigViewModel>(RewardOneGift);
            RefreshGiftNumCmd = new RelayCommand<GiftConfigViewModel>(RefreshGiftInvoke);
            RewardService.GetRewardGiftConfig(ex => OnExceptionAction(ex.Message), GetRewardGiftConfigResp);

        #endregion
        }

        /// <summary>
        /// The count is forced to 1. The request is sent only if the gift has both a gold and a
        /// prestige value, and the count is then reset to 0. Any exception, including one from a
        /// null model, is only logged with its stack trace.
        /// </summary>
        private void RewardOneGift(GiftConfigViewModel giftModel)
        {
            try
            {
                giftModel.GiftNumber = 1;
                if (!String.IsNullOrEmpty(giftModel.Gold) &&
                    !String.IsNullOrEmpty(giftModel.Prestige) &&
                    giftModel.GiftNumber != 0)
                {
                    RewardService.SendRewardGiftReq(MatchId, giftModel.Id, giftModel.GiftNumber, 2,
                        ex => OnExceptionAction(ex.Message), SendRewardGiftResp);
                    giftModel.GiftNumber = 0;
                }
            }
            catch (Exception e)
            {
                Loger.Error("(Hearthstone.RefereeLiveViewModel.RewardOneGift(" + e.StackTrace + ")");
            }
        }

        #region Command

        public ICommand RefreshGiftNumCmd { get; set; }
        public ICommand RewardGiftCmd { get; set; }
        public ICommand RewardOneGiftCmd { get; set; }

        /// <summary>
        /// Sends whatever count the model currently holds. A null model or an empty MatchId makes a
        /// message box appear and sends nothing. Exceptions thrown while sending are logged, not
        /// shown.
        /// </summary>
        private void RewardGift(GiftConfigViewModel giftModel)
        {
            if (giftModel == null)
            {
                PopMessageBox("打赏失败！");
                return;
            }
            if (string.IsNullOrEmpty(MatchId))
            {
                PopMessageBox("游戏尚未开始无法打赏！");
                return;
            }
            try
            {
                RewardService.SendRewardGiftReq(MatchId, giftModel.Id, giftModel.GiftNumber, 2,
                    ex => OnExceptionAction(ex.Message), SendRewardGiftResp);
            }
            catch (Exception e)
            {
                Loger.Error("(Hearthstone.RefereeLiveViewModel)RewardGift.RewardGiftInvoke(Message Error " + e.StackTrace + ")");
            }
        }

        /// <summary>
        /// Clears the pending count of a gift back to 0.
        /// </summary>
        private void RefreshGiftInvoke(GiftConfigViewModel model)
        {
            model.GiftNumber = 0;
        }
        #endregion

        #region Property

        /// <summary>
        /// 礼物配置
        /// </summary>
        public ObservableCollection<GiftConfigViewModel> GiftConfigCollection
        {
            get { return _giftConfigCollection; }
            set { SetProperty(ref _giftConfigCollection, value); }
        }

        public string Name
        {
            get { return "炉石约战"; }
        }
        public IRefereeLiveView View { get; set; }
        public string WebUrl
        {
            get { return _webUrl; }
            set { SetProperty(ref _webUrl, value); }
        }
        public bool IsRewardVisible
        {
            get { return _isRewardVisible; }
            set { SetProperty(ref _isRewardVisible, value); }
        }
        public bool IsRefereeLiveVisible
        {
            get { return _isRefereeLiveVisible; }
            set { SetProperty(ref _isRefereeLiveVisible, value); }
        }

        public List<int> NumberCollection
        {
            get { return _numberCollection; }
            set { SetProperty(ref _numberCollection, value); }
        }
        public int CurrentGiftNumber
        {
            get { return _currentGiftNumber; }
            set { SetProperty(ref _currentGiftNumber, value); }
        }
        public string MatchId
        {
            get { return _matchId; }
            set { SetProperty(ref _matchId, value); }
        }

        #endregion

        public void Refresh()
        {
        }
        /// <summary>
        /// Points the browser back at about:blank. Gifts and MatchId are kept.
        /// </summary>
        public void ClearUp()
        {
            WebUrl = StrBlankUrl;
        }
        /// <summary>
        /// The constructor registers no messenger subscriptions, so there is nothing to release.
        /// </summary>
        public void Release()
        {
        }

        /// <summary>
        /// Non-200 replies are read as RpcError and logged. On success, each photo is joined to the
        /// shared prefix with a slash, so prefix "img" and photo "a.png" give "img/a.png". The
        /// collection is replaced as a whole, which raises a single property change.
        /// </summary>
        private void GetRewardGiftConfigResp(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code == 200)
            {
                var packet = new RpcRespone<RewardGiftConfigResp>();
                packet.Deserialize(ref bytes);
                if (packet.Body == null)
                    return;
                var path = packet.Body.GiftUrlPrefix;
                var giftModels = new ObservableCollection<GiftConfigViewModel>();
                foreach (var model in packet.Body.GiftSettings)
                {
                    giftModels.Add(new GiftConfigViewModel
                    {
                        Desc = model.Desc,
                        Gold = model.Gold,
                        Id = model.Id,
                        Name = model.Name,
                        Photo = path + "/" + model.Photo,
                        Prestige = model.Prestige,
                    });
                }
                GiftConfigCollection = giftModels;
                // Only the Number of each entry is kept, in the order the server sent them.
                var numbers = packet.Body.GiftNumber.Select(num => num.Number).ToList();
                NumberCollection = numbers;
            }
            else
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hearthstone.RefereeLiveViewModel)RewardGift.GetRewardGiftConfigResp(" + packet.Body.ErrorMsg + ")");
            }
        }

        /// <summary>
        /// A 200 reply gets no action. On an error the body is logged first, and then the listed
        /// codes show a message box. 401 also broadcasts "ChangeGoldMsg" so other parts of the
        /// program can react to the gold shortage. Unlisted codes are only logged.
        /// </summary>
        private void SendRewardGiftResp(byte[] bytes)
        {
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            var header = new RespHeader();
            header.Deserialize(ref headerBytes);
            if (header.Code != 200)
            {
                var packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                Loger.ErrorFormat("(Hearthstone.RefereeLiveViewModel)RewardGift.SendRewardGiftResp(" + packet.Body.ErrorMsg + ")");
                switch (header.Code)
                {
                    case 404:
                        PopMessageBox("无用财富信息！");
                        return;
                    case 401:
                        PopMessageBox("您的金币不足！");
                        MessageManager.SendMessage("ChangeGoldMsg");
                        return;
                    case 402:
                        PopMessageBox("无比赛信息！");
                        return;
                    case 403:
                        PopMessageBox("无手续费配置信息！");
                        return;
                    case 405:
                        PopMessageBox("无裁判信息！");
                        return;
                    case 406:
                        PopMessageBox("无礼物配置信息！");
                        return;
                    case 502:
                        PopMessageBox("打赏失败！");
                        return;
                }
            }
        }
        private void OnExceptionAction(string message)
        {
            Loger.Error("(Hearthstone.RefereeLiveViewModel)" + message);
        }
        /// <summary>
        /// Dispatcher.Invoke runs the box on the UI thread and blocks the caller until that
        /// delegate finishes, so this can be called from response callbacks on any thread.
        /// </summary>
        private void PopMessageBox(string content)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MetroMessageBox.Show(content);
            });
        }
    }
}
