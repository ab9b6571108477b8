/*
 * Builds and sends two player preference requests: one changes whether the player accepts invites,
 * the other changes the player's reception status. Each method pairs a fixed command Id and name
 * with a request object and hands both to ServiceBase.SendRequest. The raw result bytes go to the
 * caller's onResult and any exception to onException, so the caller must decode the reply.
 */
using System;
using FenneNia.Client.Interfaces;
using FenneNia.Domain.Entity.Setting;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Client.Services
{
    public class PlayerSettingService : IPlayerSettingService, IService
    {
        #region 命令字

        /// <summary>
        /// 玩家获取主播邀请应邀状态
        /// </summary>
        public const string StrAcceptPlayerInvite = "Accept Player Invite";
        /// <summary>
        /// 玩家获取对应的接待状态值
        /// </summary>
        public const string StrIsAcceptReception = "Is Accept Reception";

        #endregion

        /// <summary>
        /// 玩家更改自身是否接受主播邀请请求
        /// </summary>
        public void IsAcceptPlayerInvite(long userId, int inviteType, Action<Exception> onException,
            Action<byte[]> onResult)
        {
            // The command Id and the name constant are always sent together.
            var command = new CommandModel {Id = 87, Name = StrAcceptPlayerInvite};
            // The caller passes inviteType as a plain int and it is sent unchanged; this method
            // does no range check.
            var changePlayerInviteEvent = new ChangePlayerInviteReq {UserId = userId, InviteGame = inviteType};
            //获取更改状态的返回值
            ServiceBase.SendRequest(command, changePlayerInviteEvent, onException, onResult);
        }

        /// <summary>
        /// 用户更改自身当前接待状态
        /// </summary>
        public void IsAcceptReception(int status, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Unlike the invite request, this request carries no user Id, only the status value.
            CommandModel command = new CommandModel { Id = 97, Name = StrIsAcceptReception };
            // The caller's status int is copied straight into AcceptReception without any check.
            ReceptionStatusReq reception = new ReceptionStatusReq {AcceptReception = status};
            ServiceBase.SendRequest(command, reception, onException, onResult);
        }
    }
}
