/*
 * Profile of a user sent in answer to an add-buddy request: id, name, integer status, avatar
 * number and path, contact fields and last login time as a long. Unlike BuddyInfo it names its
 * fields Name and Avatars, so mapping between the two needs care.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class AddBuddyResp : IMessage
    {
        public long Uid { get; set; }
        
        public string Name { get; set; }
        
        public int Status { get; set; }
        
        public int AvatarId { get; set; }
        
        public string Avatars { get; set; }
        
        public string Mobile { get; set; }
        
        public string Email { get; set; }
        
        public long LastLoginTime { get; set; }
    }
}
