/*
 * Sends the request that changes a player's avatar. It builds a command with the lobby UpdateUser
 * id and the avatar-change name text, then packs the user id and avatar id into a request. It
 * hands both, together with the caller's callbacks, to ServiceBase.SendRequest.
 */
using System;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Profile.Interfaces;
using FenneNia.Domain.Entity.Player;

namespace FenneNia.Profile.Services
{
    /// <summary>
    /// 玩家信息服务
    /// </summary>
    public class PlayerInfoService : IPlayerInfoService, IService
    {
        /// <summary>
        /// Used as the Name of the command, which labels the avatar request.
        /// </summary>
        public const string StrChangePlayerAvatar = "Change Player Avatar";

        /// <summary>
        /// 提交玩家头像
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="avatarId"></param>
        /// <param name="onException"></param>
        /// <param name="onResult">返回结果数据</param>
        public void ChangePlayerAvatar(long userId, int avatarId, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel cmd = new CommandModel()
            {
                Id = (short)LobbyCommand.UpdateUser,
                Name = StrChangePlayerAvatar,
            };
            ChangePlayerAvatarReq req = new ChangePlayerAvatarReq()
            { 
                UserId = userId,
                AvatarId = avatarId
            };
            // onResult receives raw response bytes, and parsing them is the caller's job, as
            // ChangePlayerAvatarViewModel does.
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
