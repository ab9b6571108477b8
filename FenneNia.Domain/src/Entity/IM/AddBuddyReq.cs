/*
 * Request to add the user TargetUid as a buddy, with Text sent alongside.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class AddBuddyReq : IMessage
    {
        public long TargetUid { get; set; }
        public string Text { get; set; }
    }
}
