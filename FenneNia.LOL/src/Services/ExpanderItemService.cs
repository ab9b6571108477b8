/*
 * Builds game-account requests: fetching binding info and the region list, choosing a default
 * account, and binding or unbinding accounts. Each method fills one request object from its
 * arguments and hands it to the shared SendRequest with its own numeric code and a label string.
 * Replies come back as raw bytes through the supplied callback, and parsing them is left to the
 * caller.
 */
using System;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class ExpanderItemService : BaseService, IExpanderItemService
    {
        public void GetGameBindInfo(Action<byte[]> onResult)
        {
            var req = new GetGameBindInfoReq();
            SendRequest(req, 10, onResult, "GetGameBindInfo");
        }

        public void GetRegionList(Action<byte[]> onResult)
        {
            var req = new GetRegionListArgsReq();
            SendRequest(req, 11, onResult, "GetRegionList");
        }

        /// <summary>
        /// The caller's TemporaryId is sent as the request's BindId, and no other field is set.
        /// </summary>
        public void SetDefaultGameAccount(Action<byte[]> onResult, long TemporaryId)
        {
            var req = new SetDefaultBindAccountArgsReq()
            {
                BindId = TemporaryId
            };
            SendRequest(req, 12, onResult, "SetDefaultGameAccount");
        }


        /// <summary>
        /// This short form of binding sends only region and nickname under code 9. The overload
        /// below sends a different request type with player, tier and level under code 90.
        /// </summary>
        public void BindGameAccount(Action<byte[]> onResult, int RegionId, string NickName)
        {
            var req = new BindGameAccountInfoArgsReq()
            {
                RegionId = RegionId,
                NickName = NickName
            };
            SendRequest(req, 9, onResult, "BindGameAccount");
        }


        public void UnBindGameAccount(Action<byte[]> onResult, long AccountId)
        {

            var req = new UnBindGameAccountReq()
            {
                AccountId = AccountId,
            };
            SendRequest(req, 93, onResult, "UnBindGameAccount");
        }

        public void BindGameAccount(Action<byte[]> onResult, int regionId, string regionName, string nickName, long playerId, string tier, string tierLevel, int level)
        {
            var req = new BindGameAccountReq()
            {
                RegionId = regionId,
                RegionName = regionName,
                NickName = nickName,
                PlayerId = playerId,
                Tier = tier,
                TierLevel = tierLevel,
                Level = level
            };
            SendRequest(req, 90, onResult, "BindGameAccount");
        }
    }
}
