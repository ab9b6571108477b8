/*
 * Empty reply body, so a create-club reply carries no fields of its own.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class CreateClubResp:IMessage
    {

    }
}
