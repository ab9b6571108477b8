/*
 * Contract for inviting a player into a team by name, and for listing club friends for a game.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IInviteCropsService
    {
        void InviteTeamMember(long gameId, string targetName, Action<Exception> onException, Action<byte[]> onResult);
        void GetClubFriend(long clubId, long gameId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
