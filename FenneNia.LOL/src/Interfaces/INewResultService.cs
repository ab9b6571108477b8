/*
 * Declares result-screen calls for match chat, rebuilding a team and reporting a battle result.
 * Replies arrive as raw bytes.
 */
using System;
using System.Collections.Generic;
using FenneNia.Domain.Models;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 游戏结果操作界面接口
    /// </summary>
    public interface INewResultService
    {
        /// <summary>
        /// Unlike the other two calls, this one also takes a separate onException callback besides
        /// onResult.
        /// </summary>
        void SendMessageReq(string matchId, string content, Action<Exception> onException, Action<byte[]> onResult);

        /// <summary>
        /// 重新开始调用此方法
        /// </summary>
        /// <param name="onResult"></param>
        void RebuildTeamArgs(Action<byte[]> onResult);
        void ReportBattleResult(Action<byte[]> onResult, string matchId, long battleId, List<GameDetailModel> gameRecordList, int costTime);
    }
}
