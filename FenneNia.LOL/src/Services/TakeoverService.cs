/*
 * Sends match chat for a chosen team and handles gifts: fetching the gift configuration as command
 * 113 and sending a gift as command 114. The gift calls go through ServiceBase.SendRequest rather
 * than BaseService's own path, so failures reach the caller's onException instead of a message
 * box.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageRsp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class TakeoverService : BaseService, ITakeoverService
    {
        /// <summary>
        /// These names label the gift commands in the CommandModel passed to ServiceBase.
        /// </summary>
        public const string StrRewardGiftConfig = "Reward Gift Config";
        public const string StrRewardGift = "Reward Gift";

        public void SendMessageReq(string matchId, int teamId, string content, Action<Exception> onException, Action<byte[]> onResult)
        {
            GameService.SendMessageReq(EnumGameType.LOL, matchId, teamId, content, onException, onResult);
        }
        /// <summary>
        /// 获取礼物配置信息
        /// </summary>
        /// <param name="onException"></param>
        /// <param name="onResult"></param>
        public void GetRewardGiftConfig(Action<Exception> onException, Action<byte[]> onResult)
        {
            var command = new CommandModel { Id = 113, Name = StrRewardGiftConfig };
            // The configuration request carries no parameter object.
            ServiceBase.SendRequest(command, null, onException, onResult);
        }

        /// <summary>
        /// 球员赠送礼物
        /// </summary>
        public void SendRewardGiftReq(string matchId, long giftId, int giftNumber, Action<Exception> onException, Action<byte[]> onResult)
        {
            var command = new CommandModel { Id = 114, Name = StrRewardGift };
            // Match, gift and count are sent as given; the count is not checked here.
            var parameter = new RewardGiftReq { MatchId = matchId, GiftId = giftId, GiftNumber = giftNumber };
            ServiceBase.SendRequest(command, parameter, onException, onResult);
        }
    }
}
