/*
 * Reads and writes referee configuration through two requests that share one pattern: build a
 * CommandModel with a fixed Id and name, build the request object, and pass both to
 * ServiceBase.SendRequest. The raw reply bytes go to the caller's onResult, so the caller must
 * decode them.
 */
using System;
using FenneNia.Client.Interfaces;
using FenneNia.Domain;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Client.Services
{
    /// <summary>
    /// 裁判配置Service
    /// </summary>
    internal class RefereeService : IRefereeService, IService
    {
        #region 命令字

        /// <summary>
        /// The set and get commands use different Ids, 43 and 44, with these names.
        /// </summary>
        public const string StrSetRefereeConfig = "Set Referee Config";
        public const string StrGetRefereeConfig = "Get Referee Config";

        #endregion

        /// <summary>
        /// 设置裁判配置信息
        /// </summary>
        public void SetRefereeConfigReq(string content, EnumRefereeType type, Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel command = new CommandModel { Id = 43, Name = StrSetRefereeConfig };
            // The enum is cast to its int value because the request's Type field is an int, and
            // content is forwarded as given.
            SetRefereeConfigReq value = new SetRefereeConfigReq { Content = content, Type = (int)type };
            ServiceBase.SendRequest(command, value, onException, onResult);
        }

        /// <summary>
        /// 获取裁判配置信息
        /// </summary>
        public void GetRefereeConfigReq(Action<Exception> onException, Action<byte[]> onResult)
        {
            CommandModel command = new CommandModel { Id = 44, Name = StrGetRefereeConfig };
            // The request object is sent empty; the command alone selects what is fetched.
            GetRefereeConfigReq value = new GetRefereeConfigReq();
            ServiceBase.SendRequest(command, value, onException, onResult);
        }
    }
}
