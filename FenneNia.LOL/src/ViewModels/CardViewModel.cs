/*
 * Loads the available match modes into a bindable card list, keeps the stake-free card's free
 * credit updated from messages, and opens a detail dialog for a card. The constructor fires the
 * list request. Its callback checks the response header and, on success, fills CardModelList on
 * the UI thread and shares it with UserInfo. A card selection is forwarded to UserInfo only while
 * UserInfo.Invitation is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using FenneNia.LOL.Models;
using FenneNia.LOL.Models.Const;
using FenneNia.LOL.Services;
using FenneNia.LOL.Views;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;

namespace FenneNia.LOL.ViewModels
{
    public class CardViewModel : LoLViewModelBase
    {

        #region 命令

        private ICommand _openMapCommand;
        #endregion

        private ObservableCollection<CardModel> _myCardModelList;
        public ObservableCollection<CardModel> CardModelList { get { return _myCardModelList; } set { if (_myCardModelList == value) { return; } _myCardModelList = value; OnPropertyChanged(() => CardModelList); } }

        private CardModel _mySelectedCardItem;
        public CardModel SelectedCardItem
        {
            get { return _mySelectedCardItem; }
            // The backing field is cleared on every set, so the getter always returns null and the
            // list keeps no lasting selection. The inequality test therefore reduces to value not
            // being null, and picking the same card again is forwarded again.
            set
            {
                if (_mySelectedCardItem != value && UserInfo.Invitation)
                {
                    _mySelectedCardItem = value;
                    UserInfo.SelectedCardItem = value;
                }
                _mySelectedCardItem = null;
                OnPropertyChanged(() => SelectedCardItem);
            }
        }

        public ICommand OpenMapCommand
        {
            get
            {
                // Created once and cached, each execution opens a modal DetailedView bound to the
                // clicked card and centred on the main window.
                return _openMapCommand ?? (_openMapCommand = new RelayCommand<CardModel>(
                    (e) =>
                    {
                        DetailedView map = new DetailedView()
                        {
                            DataContext = e,
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        map.ShowDialog();
                    }));
            }
        }

        public CardViewModel()
        {
            ICardService srv = new CardService();
            CardModelList = new ObservableCollection<CardModel>();
            srv.GetMatchModelListArgs(GetMatchModelListArgsCallback);
            // Free-credit updates arrive as UpdateFreeGold messages carrying a long amount.
            MessageManager.HandleMessage<long>("UpdateFreeGold", UpdateFreeGoldCallback);
        }

        private void UpdateFreeGoldCallback(long gold)
        {
            // Only the first card with a stake below 1 receives the credit, capped at its
            // MaxEarnGold. With FreeGold 80 and a max of 100, gold 30 gives 100 and gold 10 gives
            // 90. If no such card exists, the message is ignored.
            CardModel card = CardModelList.FirstOrDefault(s => s.BetGold < 1);
            if (card == null) return;
            if (card.FreeGold + gold >= card.MaxEarnGold) {
                card.FreeGold = card.MaxEarnGold;
            } else {
                card.FreeGold += gold;
            }
        }

        private void GetMatchModelListArgsCallback(byte[] bytes)
        {
            // The header is read from a fixed slice of the reply before the full packet is
            // deserialized, and its Code decides which body type to expect.
            var headerBytes = BytesReader.ReadBuffer(ref bytes, 4, 18);
            RespHeader respHeader = new RespHeader();
            respHeader.Deserialize(ref headerBytes);
            if (respHeader.Code == 200)
            {
                RpcRespone<GetMatchModelListArgsResp> packet = new RpcRespone<GetMatchModelListArgsResp>();
                packet.Deserialize(ref bytes);
                // Dispatcher.Invoke runs the list update on the UI thread, whichever thread
                // delivers the reply.
                Application.Current.Dispatcher.Invoke(() => ToAreaList(packet.Body.Models));
            }
            else
            {
                RpcRespone<RpcError> packet = new RpcRespone<RpcError>();
                packet.Deserialize(ref bytes);
                ResDescription = packet.Body.ErrorMsg;
            }
        }


        /// <summary>
        /// Appends one CardModel per match info without clearing the list, then hands UserInfo the
        /// same collection instance. Later free-credit changes to these cards are therefore visible
        /// through UserInfo.CardList.
        /// </summary>
        private void ToAreaList(IEnumerable<FenneNia.Domain.Entity.MessageModels.MatchInfo> infos)
        {
            foreach (var item in infos)
            {
                CardModelList.Add(new CardModel
                {
                    Sort = item.Sort,
                    ModelName = item.ModelName,
                    HeadIcon = item.HeadIcon,
                    BackgroundImage = item.BackgroundImage,
                    GoldImage = item.GoldImage,
                    MapName = item.MapName,
                    BetGold = item.BetGold,
                    MinLevel = item.MinLevel,
                    MinPoints = item.MinPoints,
                    WinGold = item.WinGold,
                    GameType = item.GameType,
                    EstimateGameTime = item.EstimateGameTime,
                    Enabled = item.Enabled,
                    DetailHeadIcon = item.DetailHeadIcon,
                    DetailBackgroundImage = item.DetailBackgroundImage,
                    LoseEarnGold = item.LoseEarnGold,
                    MaxEarnGold = item.MaxEarnGold,
                    FreeGold = item.FreeGold
                });
            }
            UserInfo.CardList = CardModelList;
        }
    }
}
