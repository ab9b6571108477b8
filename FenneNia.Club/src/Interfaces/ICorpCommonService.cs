/*
 * Contract for data the team pages share: the game list and one team's members.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface ICorpCommonService
    {
        void GetGameArgs(Action<Exception> onException, Action<byte[]> onResult);
        void GetTeamMember(int teamId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
