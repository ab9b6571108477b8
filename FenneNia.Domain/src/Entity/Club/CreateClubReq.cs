/*
 * Request to create a club, carrying its name, intro, photo and the creator's user name and Uid.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class CreateClubReq : IMessage
    {
        public string ClubName { get; set; }
        public string ClubIntro { get; set; }
        public string Photo { get; set; }
        public string UserName { get; set; }
        public int Uid { get; set; }

    }
}
