/*
 * Fetches the friend list through ImService and sends team invitations, choosing the request code
 * from the user's notify setting.
 */
using System;
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.Domain.Service;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class SearchAddService : BaseService, ISearchAddService
    {
        public void GetUserList(long uid, Action<byte[]> onResult)
        {
            try
            {
                // Failures passed to the error callback reach InvokeExceptionAction with their
                // message. Exceptions thrown by the call itself are caught below, stored in
                // ErrorDescription and logged.
                ImService.GetBuddiesListRequest(e => { InvokeExceptionAction(e.Message); }, onResult);
            }
            catch (Exception ex)
            {
                ErrorDescription = ex.Message;
                Loger.Error(ex.Message);
            }
        }

        public void InviteJoinTeam(long targetUid, string userName, Action<byte[]> onResult)
        {
            // NotifyType 0 sends the invitation under code 18 and NotifyType 1 under code 102,
            // with identical request bodies. Any other value sends nothing, so onResult is never
            // called.
            switch (UserInfo.NotifyType)
            {
                case 0:
                    SendRequest(new InviteJoinTeamReq()
                    {
                        TargetUid = targetUid,
                        UserName = userName,
                    }, 18, onResult, "InviteJoinTeam(0)");
                    break;
                case 1:
                    SendRequest(new InviteJoinTeamReq()
                    {
                        TargetUid = targetUid,
                        UserName = userName,
                    }, 102, onResult, "InviteJoinTeam(1)");
                    break;
                default:
                    break;
            }
        }
    }
}
