/*
 * Sends the room options request, carrying the bet mode, bet amount and series length, with GameId
 * set to 2.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;

namespace FenneNia.Hearthstone.Services
{
    internal class OptionsSettingService : IOptionsSettingService, IService
    {
        public const string StrSetBetGold = "Set Options";

        //选项设置
        public void SetOptionsReq(int betMode, int betGold, int blackOps, Action<Exception> onException, Action<byte[]> onResult){
            var cmd = new CommandModel { Id = (short)RequestCommand.SetOptions, Name = StrSetBetGold };
            // The blackOps parameter is sent as BoCount; none of the values is checked before
            // sending.
            var req = new SetRoomOptionsReq
            {
                GameId = 2,
                BetMode = betMode,
                BetGold = betGold,
                BoCount = blackOps
            };
            ServiceBase.SendRequest(cmd, req, onException, onResult);
        }
    }
}
