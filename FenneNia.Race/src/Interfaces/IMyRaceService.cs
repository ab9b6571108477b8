/*
 * Callback-based contract for a player's own races: the full list, a stage between two teams, and
 * a round's report.
 */
using FenneNia.Domain.Interfaces;
using System;

namespace FenneNia.Race.Interfaces
{
    public interface IMyRaceService : IService
    {
        void GetMyWholeRaceList(long playerId, Action<Exception> onException, Action<byte[]> onResult);
        void GetMyRaceStage(long userId, long stageId, long myTeamId, long enemyTeamId, Action<Exception> onException, Action<byte[]> onResult);
        void GetMyRaceReportDetails(long playerId, long roundId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
