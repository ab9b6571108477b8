/*
 * Contract for changing a player's avatar, reporting failure or the raw response bytes through
 * callbacks.
 */
using System;

namespace FenneNia.Profile.Interfaces
{
    /// <summary>
    /// 玩家信息服务
    /// </summary>
    public interface IPlayerInfoService
    {
        void ChangePlayerAvatar(long userId, int avatarId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
