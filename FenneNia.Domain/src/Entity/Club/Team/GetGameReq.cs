/*
 * Empty request body for fetching the list of games.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club.Team
{
    public class GetGameReq : IMessage
    {
    }
}
