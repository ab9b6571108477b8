/*
 * Reply to a club application, with applicant name, status and application id, all as strings.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class ApplyClubResp:IMessage
    {
        public string Name { get; set; }
        public string Status { get; set; }
        public string ApplyId { get; set; }         
    }
}
