/*
 * Request to edit a club notice, sending both the previous and the new notice text with the
 * editor's name.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class EditClubAnnouncementReq : IMessage
    {
        
        public long ClubId { get; set; }
        public string OldNotice { get; set; }
        public string Notice { get; set; }
        public string UserName { get; set; }
    }
}
