/*
 * Declares club staff operations as void methods whose outcome reaches the caller through an
 * Exception delegate and a byte-array delegate.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IManageClubMemberService
    {
        void TransferClub(long targetid, long webJobId, long targetJobId, Action<Exception> onException, Action<byte[]> onResult);
        void KickClubMember(long targetid, long webJobId, Action<Exception> onException, Action<byte[]> onResult);
        /// <summary>
        /// Identifies the member's current job by id but the new job by name, unlike TransferClub,
        /// which takes only job ids.
        /// </summary>
        void SetClubMemberJobArgs(long targetid, long targetOldJobId, string newJobName, Action<Exception> onException, Action<byte[]> onResult);
        void GetClubJobArgs(Action<Exception> onException, Action<byte[]> onResult);
    }
}
