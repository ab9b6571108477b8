/*
 * Contract for joining a club: read the club limit list, search clubs by name with a sort string,
 * and apply to one.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IJoinClubService
    {
        void GetClubLimitListArgs(Action<Exception> onException, Action<byte[]> onResult);
        void GetClubByNameArgs(string clubName, string sortString, int uid, Action<Exception> onException, Action<byte[]> onResult);
        void ApplyClubArgs(long uid, long clubId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
