/*
 * Contract for inviting a player into a club by name, and for reading the friend list.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IInviteClubMemberService
    {
        void InviteClubMemberArgs(long uid, string targetName, long clubId, Action<Exception> onException, Action<byte[]> onResult);
        void GetBuddiesListRequest(Action<Exception> onException, Action<byte[]> onResult);
    }
}
