/*
 * Declares member-facing club calls, such as leaving, editing the announcement and reading level
 * rules, each passing back raw bytes to decode.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IPlayerClubService
    {
        void GetClubMemberArgs(long clubid, Action<Exception> onException, Action<byte[]> onResult);

        void QuitClub(long memberId, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// Sends the previous notice text and the editor's name along with the new notice.
        /// </summary>
        void EditClubAnnouncement(long clubid, string notice, string oldNotice, string userName, Action<Exception> onException, Action<byte[]> onResult);
        void SetCaption(long targetUid, long teamId, Action<Exception> onException, Action<byte[]> onResult);
        void GetClubLevelRuleArgs(Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// The level is an int, while the other identifiers here are long.
        /// </summary>
        void GetClubLevelPrivilegeArgs(int level, Action<Exception> onException, Action<byte[]> onResult);
    }
}
