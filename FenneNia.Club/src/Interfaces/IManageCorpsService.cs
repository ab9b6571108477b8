/*
 * Declares team operations in the same delegate style, each keyed by long ids except CreateTeam,
 * which takes an int gameId and a name.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IManageCorpsService
    {
        void GetCountTeamNumberArgs(long clubId, Action<Exception> onException, Action<byte[]> onResult);
        void GetExpenseGold(long teamId, Action<Exception> onException, Action<byte[]> onResult);
        void ElevateNumber(long gameId, long teamId, Action<Exception> onException, Action<byte[]> onResult);
        void DissolveTeam(long gameId, long teamId, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// Has the same signature as SetCaption in IPlayerClubService, so one class can satisfy
        /// both interfaces with a single public method.
        /// </summary>
        void SetCaption(long targetUid, long teamId, Action<Exception> onException, Action<byte[]> onResult);
        void CreateTeam(int gameId, string teamName, Action<Exception> onException, Action<byte[]> onResult);
        void GetManageTeam(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
