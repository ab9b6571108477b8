/*
 * Handles linking the game account: fetching the linked accounts, binding a new one by nickname,
 * and unbinding one by id. Fetching and binding go to the shared GameService with the Hearthstone
 * game type. Unbinding builds its own request with GameId 2 and sends it through
 * ServiceBase.SendRequest. Every method answers only through its callbacks.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;

namespace FenneNia.Hearthstone.Services{
    internal class RelaAccountService : IRelaAccountService, IService{
        public const string StrUnbounAccount = "Unboun Account";

        public void GetBindAccountReq(Action<Exception> onException, Action<byte[]> onResult){
            GameService.GetMyAreasList(EnumGameType.Hearthstone, onException, onResult);
        }

        /// <summary>
        /// 绑定账号接口
        /// </summary>
        /// <param name="nickName">战网昵称</param>
        public void BindingAccountReq(string nickName, Action<Exception> onException, Action<byte[]> onResult){
            // The nickname is not checked here; AccountValidation holds the expected format.
            GameService.BindingMyGameAccount(EnumGameType.Hearthstone, 0, nickName, onException, onResult);
        }

        /// <summary>
        /// 解绑账号
        /// </summary>
        /// <param name="accountId">大区ID</param>
        public void UnbounAccountReq(long accountId, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.UnBouneAccount, Name = StrUnbounAccount };
            var req = new UnBindGameAccountReq
            {
                GameId = 2,
                AccountId = accountId
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
