/*
 * Declares team member calls; KickTeamMember picks its target by name, not by id.
 */
using System;
namespace FenneNia.Club.Interfaces
{
    public interface IManageTeamMemberService
    {
        void KickTeamMember(long temaId, string targetName, Action<Exception> onException, Action<byte[]> onResult);
        void ManageTeamMember(long teamId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
