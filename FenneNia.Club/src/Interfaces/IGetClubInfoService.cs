/*
 * Contract for a player's club data: the club list, answering a club invite with a status, and the
 * level perk images.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IGetClubInfoService
    {
        void GetClubModelListArgs(int uid, Action<Exception> onException, Action<byte[]> onResult);
        void ManageInviteClubArgs(long applyIdd, long status, Action<Exception> onException, Action<byte[]> onResult);
        void GetClubLevelPrivilegeImageArgs(Action<Exception> onException, Action<byte[]> onResult);
    }
}
