/*
 * Declares the queue and room calls: leaving a team, kicking a teammate, accepting team or room
 * invites, starting a match with a gold bet, and creating or joining rooms. Every method returns
 * void and passes the server's raw reply bytes to onResult, so decoding is left to the callback.
 * Teams and players are identified by long ids, and rooms by name.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 匹配操作接口
    /// </summary>
    public interface IQueueService
    {
        /// <summary>
        /// 退出当前队伍
        /// </summary>
        /// <param name="teamId"></param>
        /// <param name="onResult"></param>
        void ExitTeam(Action<byte[]> onResult, long teamId);

        /// <summary>
        /// 队长剔除队友
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="targetUid"></param>
        void KickOutTeam(Action<byte[]> onResult, long targetUid);

        /// <summary>
        /// 通过队友邀请加入他的队伍
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="fromUid"></param>
        void AcceptInviteJoinTeam(Action<byte[]> onResult, long fromUid);
        /// <summary>
        /// This has the same signature as IToWarServiec.AcceptInviteJoinRoom, so a single method
        /// can implement both interfaces.
        /// </summary>
        void AcceptInviteJoinRoom(Action<byte[]> onResult, long fromUid, string roomName);

        /// <summary>
        /// 开始英雄联盟匹配
        /// </summary>
        /// <param name="onResult"></param>
        void StartMatch(Action<byte[]> onResult, int betGold);

        /// <summary>
        /// 约战创建房间
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="isTeam"></param>
        /// <param name="type"></param>
        void CreateRoom(Action<byte[]> onResult, bool isTeam, int type);

        /// <summary>
        /// 约战加入房间
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="roomName"></param>
        /// <param name="pwd"></param>
        void JoinRoom(Action<byte[]> onResult, string roomName, string pwd, bool isTeam, int type);
    }
}
