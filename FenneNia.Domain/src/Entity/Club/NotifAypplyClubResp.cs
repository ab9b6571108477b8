/*
 * Push carrying the count of pending club applications in a public field.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class NotifAypplyClubResp:IMessage
    {
        public long CountApplyNum;
    }
}
