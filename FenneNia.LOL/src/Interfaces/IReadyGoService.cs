/*
 * Declares the ready-stage calls: cancelling matching, and reporting a match's game start and game
 * over by match id. Each call answers through a byte-array callback.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// ReadGo界面操作方法
    /// </summary>
    public interface IReadyGoService
    {
        void CancelMatch(Action<byte[]> onResult);

        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="matchId"></param>
        void ReportGameOver(Action<byte[]> onResult, string matchId);

        /// <summary>
        /// 游戏开始
        /// </summary>
        /// <param name="onResult"></param>
        /// <param name="matchId"></param>
        void ReportGameStart(Action<byte[]> onResult, string matchId);
    }
}
