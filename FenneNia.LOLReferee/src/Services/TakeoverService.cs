/*
 * Sends the requests for an order the referee has already taken over: close it, message its
 * players, fetch the gift options and send a gift. Three methods build their own command and call
 * ServiceBase.SendRequest. Messaging is delegated to the shared GameService. All replies reach the
 * caller as raw bytes. Unlike the other services, this class does not implement IService.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOLReferee.Interfaces;

namespace FenneNia.LOLReferee.Services
{
    public class TakeoverService : ITakeoverService
    {
        public const string StrTakeoverCompleted = "Takeover Order Completed";
        public const string StrSendMessage = "Referee Send Message";
        public const string StrRewardGiftConfig = "Reward Gift Config";
        public const string StrRewardGift = "Reward Gift";

        /// <summary>
        /// orderId is sent as HistoryId, together with the match id and the LOL game id.
        /// </summary>
        public void TakeoverCompletedReq(long orderId, string matchId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.TakeoverCompleted,
                Name = StrTakeoverCompleted
            };

            OrderCompletedReq req = new OrderCompletedReq()
            {
                GameId = (int)EnumGameType.LOL,
                HistoryId = orderId,
                MatchId = matchId
            };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        //发送信息给接管选手
        public void SendMessageReq(string matchId, int teamId, string content, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Passes LOL as the game to the shared GameService instead of building a command here.
            GameService.SendMessageReq(EnumGameType.LOL, matchId, teamId, content, onException, onResult);
        }

        public void GetRewardGiftConfig(Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.GetRewardGiftConfig,
                Name = StrRewardGiftConfig
            };

            // A null body is sent, so the command id alone selects the gift configuration.
            ServiceBase.SendRequest(cmd, null, onException, onResult);
        }

        /// <summary>
        /// gold and prestige are passed as the strings given, with no parsing. giftNumber is the
        /// only numeric field.
        /// </summary>
        public void SendRewardGiftReq(string matchId, string gold, string prestige, int giftNumber, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.RewardGift,
                Name = StrRewardGift
            };

            RewardGiftReq req = new RewardGiftReq() { MatchId = matchId, Gold = gold, Prestige = prestige, GiftNumber = giftNumber };
            
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
