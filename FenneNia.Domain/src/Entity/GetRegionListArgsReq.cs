/*
 * Request body for the region list; it adds nothing to GameMessageReqBase, and
 * GameService.GetAreasList sets its inherited GameId to 1.
 */
using FenneNia.Domain.Entity.MessageReq;

namespace FenneNia.Domain.Entity
{
    public class GetRegionListArgsReq : GameMessageReqBase
    {
        public GetRegionListArgsReq()
        {
        }
    }
}
