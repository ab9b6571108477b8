/*
 * Declares game-account binding calls: reading the bind info and region list, binding, setting a
 * default account and unbinding. Each call hands its raw reply bytes to an onResult callback.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 绑定管理接口的方法
    /// </summary>
    public interface IExpanderItemService
    {
        void GetGameBindInfo(Action<byte[]> onResult);
        void GetRegionList(Action<byte[]> onResult);
        void BindGameAccount(Action<byte[]> onResult, int RegionId, string NickName);
        void SetDefaultGameAccount(Action<byte[]> onResult, long TemporaryId);
        void UnBindGameAccount(Action<byte[]> onResult, long AccountId);
        /// <summary>
        /// This overload is chosen by its extra arguments: region name, player id, tier, tier level
        /// and level.
        /// </summary>
        void BindGameAccount(Action<byte[]> onResult, int regionId, string regionName, string nickName, long playerId, string tier, string tierLevel, int level);
    }
}
