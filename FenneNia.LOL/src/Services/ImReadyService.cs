/*
 * Sends a player's answer to a match ready check as command 16. The status goes through unchanged;
 * ImReadyViewModel passes 1 to confirm and 0 to cancel.
 */
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class ImReadyService : BaseService,IImReadyService
    {
        public void ConfirmReady(System.Action<byte[]> onResult,string matchId,int status)
        {
            var reqbase = new ConfirmReadyArgsReq()
            {
                MatchId = matchId,
                Status = status
            };
            SendRequest(reqbase, 16, onResult, "ConfirmReady");
        }
    }
}
