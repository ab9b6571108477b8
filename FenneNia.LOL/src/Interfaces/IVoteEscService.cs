/*
 * Declares one call that reports game start with an integer Type.
 */
using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 投票退出访问接口
    /// </summary>
    public interface IVoteEscService
    {
        void ReportGameStart(Action<byte[]> onResult, int Type);
    }
}
