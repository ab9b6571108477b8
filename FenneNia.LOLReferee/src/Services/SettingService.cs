/*
 * Reads and writes the referee's configuration through two commands, both named after the live
 * stream URL. The set request carries the caller's content and type. The get request sets no
 * fields, so only its command id tells the server what is wanted. Neither request carries a game
 * id, unlike the order services.
 */
using System;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Entity.LOLReferee;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOLReferee.Interfaces;

namespace FenneNia.LOLReferee.Services
{
    internal class SettingService : ISettingService, IService
    {
        public const string StrSetRefereeConfig = "Set Live online URL";
        public const string StrGetRefereeConfig = "Get Live online URL";

        /// <summary>
        /// content and type are passed through unchanged. The server's reply reaches onResult as
        /// raw bytes.
        /// </summary>
        public void SetRefereeConfigReq(string content, int type, Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.SetRefereeConfig,
                Name = StrSetRefereeConfig
            };

            SetRefereeConfigReq req = new SetRefereeConfigReq() { Content = content, Type = type };

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }

        /// <summary>
        /// The request object is sent with none of its fields set.
        /// </summary>
        public void GetRefereeConfigReq(Action<Exception> onException, Action<byte[]> onResult)
        {
            var cmd = new CommandModel
            {
                Id = (short)GameCommand.GetRefereeConfig,
                Name = StrGetRefereeConfig
            };

            GetRefereeConfigReq req = new GetRefereeConfigReq();

            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
