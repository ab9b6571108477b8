/*
 * One team member's id, name, roles and avatar id. It implements IMessage even though it is also
 * used as a list element.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetTeamMemberResult : IMessage
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public List<Role> Roles { get; set; }
        public int AvatarId { get; set; }
    }       
}
