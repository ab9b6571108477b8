/*
 * Asks the shared GameService for this game's points-match list, passing the Hearthstone game
 * type, and returns the answer only through the callbacks.
 */
using System;
using FenneNia.Domain;
using FenneNia.Domain.Interfaces;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Domain.Entity.EnumActions;
using FenneNia.Domain.Entity.User;
using FenneNia.NetCore.Packet;

namespace FenneNia.Hearthstone.Services{
    class GameEnterService : IGameEnterService, IService{
        //请求积分赛列表
        public void GetMatchModelList(int version, Action<Exception> onException, Action<byte[]> onResult){
            GameService.GetMatchModelList(EnumGameType.Hearthstone, version, onException, onResult);
        }
    }
}
