/*
 * Sends reward-gift requests through ServiceBase.SendRequest. One method fetches the gift
 * configuration with no body, and two overloads of SendRewardGiftReq build a RewardGiftReq, one
 * addressed to a target user id and one to a match. The overloads differ in parameter types,
 * (long, int, long) against (string, long, int, int), so the argument types decide which command
 * is sent.
 */
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Models;

namespace FenneNia.Domain.Service
{
    /// <summary>
    /// Stateless: only static methods and const labels, each passed as CommandModel.Name.
    /// </summary>
    public static class RewardService
    {
        public const string StrRewardGiftConfig = "Reward Gift Config";
        public const string StrRewardGift = "Reward Gift";
        /// <summary>
        /// StrAnchorRewardGift labels the target-based overload, StrRewardGift the match-based one
        /// and StrRewardGiftConfig the configuration fetch.
        /// </summary>
        public const string StrAnchorRewardGift = "Anchor Reward Gift";

        /// <summary>
        /// 获取打赏礼物配置
        /// </summary>
        public static void GetRewardGiftConfig(System.Action<System.Exception> onException,
            System.Action<byte[]> onResult)
        {
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskAllRewardGift,
                Name = StrRewardGiftConfig
            };
            // Passes null as the body; only the command id AskAllRewardGift identifies this
            // request.
            ServiceBase.SendRequest(cmd, null, onException, onResult);
        }

        /// <summary>
        /// 发送主播打赏礼物
        /// </summary>
        public static void SendRewardGiftReq(long giftId, int giftNumber, long targetId,
            System.Action<System.Exception> onException, System.Action<byte[]> onResult)
        {
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskAnchorRewardGift,
                Name = StrAnchorRewardGift
            };

            // Only GiftId, TargetId and GiftNumber are set; MatchId and GameType are left unset
            // here.
            var req = new RewardGiftReq
            {
                GiftId = giftId,
                TargetId = targetId,
                GiftNumber = giftNumber
            };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// 发送打赏裁判礼物
        /// </summary>
        public static void SendRewardGiftReq(string matchId, long giftId, int giftNumber, int gameType,
            System.Action<System.Exception> onException, System.Action<byte[]> onResult)
        {
            // This overload uses AskRewardGift, while the target-based overload uses
            // AskAnchorRewardGift.
            var cmd = new CommandModel()
            {
                Id = (int)EnumCommandId.AskRewardGift,
                Name = StrRewardGift
            };

            // TargetId is left unset; MatchId and GameType are filled instead.
            var req = new RewardGiftReq
            {
                MatchId = matchId,
                GiftId = giftId,
                GiftNumber = giftNumber,
                GameType = gameType
            };   

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
