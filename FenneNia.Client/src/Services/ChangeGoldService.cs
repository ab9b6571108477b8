/*
 * Reads the diamond-to-gold conversion ratio and sends a conversion request. Both methods pair a
 * fixed command Id and name with a request object and pass them to ServiceBase.SendRequest. The
 * raw reply bytes go to the caller's onResult for decoding. Both the diamond and gold amounts are
 * sent, so the caller works out the gold from a previously fetched ratio.
 */
using System;
using FenneNia.Client.Interfaces;
using FenneNia.Domain;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;

namespace FenneNia.Client.Services
{
    /// <summary>
    /// 充值Service
    /// </summary>
    public class ChangeGoldService : IChangeGoldService, IService
    {

           #region 命令字

        /// <summary>
        /// 获取比例
        /// </summary>
        public const string StrGetConvertRatio = "GetConvertRatio";
        /// <summary>
        /// 充值
        /// </summary>
        public const string StrConvertRatio = "ConvertRatio";

        #endregion
        /// <summary>
        /// 获取比例
        /// </summary>
        public void GetConvertRatioArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            // The ratio request is sent with an empty body; the command Id 111 alone selects the
            // query.
            var head = new GetConvertRatioReq();
            var command = new CommandModel { Id = 111, Name = StrGetConvertRatio };
            ServiceBase.SendRequest(command, head, onException, onResult);
        }
        /// <summary>
        /// 充值
        /// </summary>
        public void ConvertRatioArgs(int diamond, int gold, Action<Exception> onException, Action<byte[]> onResult)
        {
            // Both amounts are sent as given, and this method does not check them against the
            // ratio or for negative values.
            var head = new CovertRatioReq()
            {
                Diamond = diamond,
                Gold = gold
            };
            // Command 112 is paired with the conversion name, one above the ratio query.
            var command = new CommandModel { Id = 112, Name = StrConvertRatio };
            //获取更改状态的返回值
            ServiceBase.SendRequest(command, head, onException, onResult);
        }
    }
}
