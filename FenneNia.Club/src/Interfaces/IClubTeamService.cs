/*
 * Contract of the club team service: two reads of a club's team data for a game, then quitting or
 * applying to a team and answering team applications and invites, each replying with raw bytes.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IClubTeamService
    {
        void GetClubTeamInfoArgs(long clubId, int gameId, Action<Exception> onException, Action<byte[]> onResult);
        void GetTeamByUserIdArgs(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult);
        void QuitTeam(int teamId, Action<Exception> onException, Action<byte[]> onResult);
        void ApplyTeam(int gameId, int teamId, Action<Exception> onException, Action<byte[]> onResult);
        void ManageApplaynTeam(long applyId, int status, Action<Exception> onException, Action<byte[]> onResult);
        void ManageInviteTeam(long applyId, int status, Action<Exception> onException, Action<byte[]> onResult);
    }
}
