/*
 * Reply holding the list of PrivilegeImage rows, each with a name, photo and description.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubLevelRuleResq : IMessage
    {
        public List<PrivilegeImage> GetClubPrivilegeImages { get; set; }
    }
}
