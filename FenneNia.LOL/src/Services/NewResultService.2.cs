/*
 * Forwards result-screen requests to shared services. Chat goes through ImService on Socket,
 * addressed to the match id. A team rebuild goes through MatchingService with the current user's
 * Uid and UserNo. Battle reports go straight to UserInfo.ReportBattleResult. Replies reach callers
 * only through the callbacks they pass in.
 */
using System;
using System.Collections.Generic;
using FenneNia.Domain.Entity.IM;
using FenneNia.Domain.Entity.MessageNotity;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models;
using FenneNia.Domain.Service;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;
using static FenneNia.LOL.Common.UserInfo;

namespace FenneNia.LOL.Services
{
    public class NewResultService : INewResultService
    {
        public void SendMessageReq(string matchId, string Text, Action<System.Exception> exAction, Action<Byte[]> respAction)
        {
            // The match id is the recipient and the timestamp is sent as 0. The text goes out
            // unchanged.
            ImService.SendImCommand((long)ImReqCmd.SendImCMsg, new SendImCMsg
            {
                ChatType = 3,
                MsgType = 1,
                Text = Text,
                Timstamp = 0,
                To = matchId
            }, Socket, exAction, respAction);
        }

        public void RebuildTeamArgs(Action<byte[]> respAction)
        {
            MatchingService.RebuildTeamArgs(new RebuildTeamArgs {
                Uid = UserInfo.Uid,
                UserNo = UserInfo.UserNo
            }, respAction);
        }

        public void ReportBattleResult(Action<byte[]> respAction,String MatchId, Int64 GameId, List<GameDetailModel> Details, Int32 GameTime)
        {
            UserInfo.ReportBattleResult(respAction, MatchId, GameId, Details, GameTime);
        }
    }
}
