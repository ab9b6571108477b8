/*
 * Sends the daily sign-in requests: read the sign page (132) and sign in for today (133). Like the
 * other services it pairs a command Id and name with the request object and hands the raw reply
 * bytes to the caller.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.Sign;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Client.Services
{
    /// <summary>
    /// 签到Service
    /// </summary>
    public class SignService : IService
    {
        #region 命令字

        public const string StrGetSignPage = "Get Sign Page";
        public const string StrUserSignWeek = "User Sign Week";

        #endregion

        /// <summary>
        /// 获取签到页面
        /// </summary>
        public void GetSignPage(int loginType, Action<Exception> onException, Action<byte[]> onResult)
        {
            var command = new CommandModel { Id = CommandType.GetSignPage, Name = StrGetSignPage };
            var req = new GetSignPageReq { LoginType = loginType };
            ServiceBase.SendRequest(command, req, onException, onResult);
        }

        /// <summary>
        /// 用户签到
        /// </summary>
        public void UserSignWeek(int channel, Action<Exception> onException, Action<byte[]> onResult)
        {
            var command = new CommandModel { Id = CommandType.UserSignWeek, Name = StrUserSignWeek };
            var req = new UserSignWeekReq { Channel = channel };
            ServiceBase.SendRequest(command, req, onException, onResult);
        }
    }
}
