/*
 * Callback-based contract for browsing all races and registering for them. It covers listing by a
 * filter request, loading filter options, starting and submitting team or individual registration,
 * and checking a race password.
 */
using FenneNia.Domain.Interfaces;
using System;
using FenneNia.Domain.Entity.Race;  

namespace FenneNia.Race.Interfaces
{
    public interface IWholeRaceService : IService
    {
        void GetWholeRaceList(GetWholeRaceReq wholeRaceReq, Action<Exception> onException, Action<byte[]> onResult);
        void GetRaceFilterBox(Action<Exception> onException, Action<byte[]> onResult);

        /// <summary>
        /// Team registration identifies the creating user by a string, while individual
        /// registration passes game and user ids.
        /// </summary>
        void RaceRegisterByPlayerId(long matchId, string createUser, Action<Exception> onException, Action<byte[]> onResult);
        void IndividualRegisterByPlayerId(long matchId,long gameId,long userId, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// Team sign-up sends its player ids in one string, while individual sign-up sends a single
        /// player id.
        /// </summary>
        void SubmitRaceRegister(long playerId, long teamId, string playIds, long matchId, string teamLeaderQq, string teamLeaderPhone, double applyFee, Action<Exception> onException,
            Action<byte[]> onResult);
        void SubmitIndividualRegister(long playerId, long playIds, long matchId, string teamLeaderQq, string teamLeaderPhone, double applyFee, Action<Exception> onException,
            Action<byte[]> onResult);
        void CheckRaceRegisterPwd(long matchId, string racePwd, Action<Exception> onException, Action<byte[]> onResult);
    }
}
