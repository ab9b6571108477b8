/*
 * Contract of club creation: fetch the badge choices, check a proposed club name, then create the
 * club with its founder's details.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface ICreateNewClubService
    {
        void GetBadgeArgs(Action<Exception> onException, Action<byte[]> onResult);
        void CheckClubNameArgs(string clubName, Action<Exception> onException, Action<byte[]> onResult);
        void CreateClubArgs(int uid, string clubName, string clubIntro, string userName, string photo, Action<Exception> onException, Action<byte[]> onResult);
    }
}
