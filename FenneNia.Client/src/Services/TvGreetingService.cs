/*
 * Sends a player's two reception requests: releasing a wait-for-reception request and cancelling
 * it. Both methods put the user Id into a request object, pair it with a fixed command, and pass
 * them to ServiceBase.SendRequest. TvGreetingsViewModel calls both and decodes the returned bytes
 * itself: it checks the response header code and reads an RpcError body when the code is not 200.
 */
using System;
using FenneNia.Client.Interfaces;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Client.Services
{
    /// <summary>
    /// 主播接待Service
    /// </summary>
    public class TvGreetingService : ITvGreetingService
    {
        #region 命令字

        /// <summary>
        /// 用户发布接待需求
        /// </summary>
        private const string StrReleaseReception = "User Release Reception";
        /// <summary>
        /// 用户取消接待
        /// </summary>
        private const string StrUserCancelReferee = "User Cancel Referee Request";

        #endregion

        /// <summary>
        /// 用户发布接待需求
        /// </summary>
        public void ReleaseReception(long userId, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Command 200 goes with the release name; the cancel call below uses 203.
            CommandModel command = new CommandModel { Id = 200, Name = StrReleaseReception };
            UserWaitReceptionReq waitReceptionReq = new UserWaitReceptionReq();
            waitReceptionReq.UserId = userId;
            ServiceBase.SendRequest(command, waitReceptionReq, onException, onResult);
        }


        /// <summary>
        /// 用户取消接待需求
        /// </summary>
        public void UserCancelRefereeRequest(long userId, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel command = new CommandModel { Id = 203, Name = StrUserCancelReferee };
            // The command name reads as a referee cancel, but the body sent is a
            // UserCancelReceptionReq for this user.
            UserCancelReceptionReq waitReceptionReq = new UserCancelReceptionReq();
            waitReceptionReq.UserId = userId;
            ServiceBase.SendRequest(command, waitReceptionReq, onException, onResult);
        }
    }
}
