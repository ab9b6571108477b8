/*
 * Sends the server a request to change the TV stream address, and hands the raw reply bytes or any
 * exception to the caller's callbacks. The command id and the StrChangeTvAddress name travel with
 * the request through ServiceBase.SendRequest.
 */
using System;
using FenneNia.Client.Interfaces;
using FenneNia.Domain.Entity.Main;
using FenneNia.Domain.Entity;
using FenneNia.Domain.Service;
using FenneNia.NetCore.Packet;
using FenneNia.NetCore.Utils;
using FenneNia.Domain.Models;
using FenneNia.Domain.Constant;
using FenneNia.NetCore;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Domain.Entity.TvStation;

namespace FenneNia.Client.Services
{
    public class TvService : ITvService
    {
        public const string StrChangeTvAddress = "ChangeTvAddress";
        public  void ChangeTvAddressRatioArgs(Action<Exception> onException, Action<byte[]> onResult)
        {
            // No fields of the request are set here, so it is sent with whatever the
            // ChangeTvAddressReq constructor provides.
            var req = new ChangeTvAddressReq();
            var commandModel = new CommandModel()
            {
                Id = CommandId.ChangeTvAddressReq,
                Name = StrChangeTvAddress,
            };
            ServiceBase.SendRequest(commandModel, req, onException, onResult);
        }
    }
}
