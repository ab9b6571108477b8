/*
 * Request with no fields of its own beyond GameMessageReqBase's.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
    public class CancelMatchArgsReq : GameMessageReqBase
    {
    }
}
