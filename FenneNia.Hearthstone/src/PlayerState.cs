/*
 * 玩家状态（同 StatusCodeType）
 */
using FenneNia.Domain.Models;

namespace FenneNia.Hearthstone
{
    public enum PlayerState
    {
        /// <summary>
        /// Each value comes from StatusCodeType, so a cast between the two enums keeps the number.
        /// </summary>
        Gaming = StatusCodeType.Playing,
        Matching = StatusCodeType.Matching
    }

    /// <summary>
    /// 用户客户端状态（同 StatusCodeType）
    /// </summary>
    public enum UserAppStatus
    {
        InMatChing = StatusCodeType.Matching
    }
}
