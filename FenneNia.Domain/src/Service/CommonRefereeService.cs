/*
 * Sends one request, carrying a user id, for commentator info through ServiceBase.SendRequest,
 * passing the caller's callbacks straight through.
 */
using System;
using FenneNia.Domain.Entity.TvGreetings;
using FenneNia.Domain.Models;

namespace FenneNia.Domain.Service
{
    /// <summary>
    /// 通用解说服务
    /// </summary>
    public static class CommonRefereeService
    {
        /// <summary>
        /// A label passed as the request Name; the command sent in the header comes from
        /// EnumCommandId.AskGetCompereInfo.
        /// </summary>
        private const string StrCompereInfomation = "Get Compere Infomation";

        /// <summary>
        /// 获取解说信息
        /// </summary>
        public static void GetCompereInfomation(long userId, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (int)EnumCommandId.AskGetCompereInfo,
                Name = StrCompereInfomation,
            };

            var req = new GetCompereInfoReq
            {
                UserId = userId
            };

            // The reply reaches onResult as raw bytes, so the caller has to deserialize it.
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
