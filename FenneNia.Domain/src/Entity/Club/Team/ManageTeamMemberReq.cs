/*
 * Requests the applicants of team TeamId so they can be managed.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class ManageTeamMemberReq : IMessage
    {
        public long TeamId { get; set; }
    }
}
