/*
 * Asks for bound accounts; GameService.GetMyAreasList sets its inherited GameId.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
    public class GetGameBindInfoReq : GameMessageReqBase
    {
        public GetGameBindInfoReq()
        {
        }
    }
}
