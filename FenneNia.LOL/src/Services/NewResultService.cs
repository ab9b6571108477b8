/*
 * Sends match chat and post-match requests. Chat goes through GameService with the LOL game type,
 * while team rebuilding and per-battle result reports use the shared SendRequest path as commands
 * 50 and 92.
 */
using System;
using System.Collections.Generic;
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageRsp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOL.Interfaces;
using FenneNia.NetCore.Packet;

namespace FenneNia.LOL.Services
{
    public class NewResultService : BaseService,INewResultService
    {
        public void SendMessageReq(string matchId, string content, Action<Exception> onException, Action<byte[]> onResult)
        {
            // The team id argument is fixed at 2 here, unlike TakeoverService, which lets the
            // caller pass it.
            GameService.SendMessageReq(EnumGameType.LOL, matchId, 2, content, onException, onResult);
        }

        public void RebuildTeamArgs(Action<byte[]> onResult)
        {
            SendRequest(new RebuildTeamArgsReq(), 50, onResult, "RebuildTeamArgs");
        }


        /// <summary>
        /// 提交单场数据
        /// </summary>
        public void ReportBattleResult(Action<byte[]> onResult,
            string matchId, long battleId, List<GameDetailModel> gameRecordList,
           int costTime)
        {
            // Each call reports one battle; the list of game records and the cost time are sent as
            // given.
            SendRequest(new ReportBattleResultReq()
            {
                MatchId = matchId,
                BattleId = battleId,
                CostTime = costTime,
                GameRecordList = gameRecordList
            }, 92, onResult, "ReportBattleResult");
        }


    }
}
