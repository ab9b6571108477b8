/*
 * Declares the room screen calls: inviting players and accepting invites, leaving a room, kicking
 * a player, setting readiness, starting the room match, switching teams, sending room chat and
 * setting a bet. Only the invite acceptance takes a room name; the other calls name no room
 * explicitly. Every method returns void and hands the raw reply bytes to onResult, which always
 * comes first in the argument list.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 约战界面操作接口
    /// </summary>
    public interface IToWarServiec
    {
        /// <summary>
        /// 邀请玩家加入房间
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="targetUid"></param>
        void InviteJoinRoom(Action<byte[]> onResult, long targetUid);

        /// <summary>
        /// （邀请）通过队友的邀请加入他的房间
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="fromUid"></param>
        /// <param name="roomName"></param>
        void AcceptInviteJoinRoom(Action<byte[]> onResult, long fromUid, string roomName);

        /// <summary>
        /// 退出房间
        /// </summary>
        /// <param name="onResult"></param>
        void ExitRoom(Action<byte[]> onResult);

        /// <summary>
        /// 房主踢出房间中的玩家
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="targetUid"></param>
        void KickoutRoom(Action<byte[]> onResult, long targetUid);

        /// <summary>
        /// 未准备
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="status"></param>
        void ReadyRoom(Action<byte[]> onResult, int status);

        /// <summary>
        /// 房主开始匹配
        /// </summary>
        /// <param name="onResult"></param>
        void StartRoomMatch(Action<byte[]> onResult);

        /// <summary>
        /// 房间队员切换队伍
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="teamId"></param>
        void JoinRoomTeam(Action<byte[]> onResult, int teamId);

        /// <summary>
        /// Unlike ITakeoverService.SendMessageReq, this takes no matchId or onException, and its
        /// text and team id come after the callback.
        /// </summary>
        void SendRoomMsg(Action<byte[]> onResult, string text, int teamId);

        /// <summary>
        /// 设定下注
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="betMode"></param>
        /// <param name="betGold"></param>
        void SetBet(Action<byte[]> onResult, int betMode, int betGold);
    }
}
