/*
 * Declares calls to invite a player to a team by uid and name, and to fetch a user list for a uid.
 * Both answer through byte-array callbacks.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 搜索好友
    /// </summary>
    public interface ISearchAddService
    {
        /// <summary>
        /// 发送邀请服务端命令消息
        /// </summary>
        /// <param name="targetUid"></param>
        /// <param name="userName"></param>
        /// <param name="onResult"></param>
        void InviteJoinTeam(long targetUid, string userName, Action<byte[]> onResult);
        void GetUserList(long uid, Action<byte[]> onResult);
    }
}
