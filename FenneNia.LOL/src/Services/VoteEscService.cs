/*
 * Reports a game start as command 91. The match id is read from UserInfo.MatchId at call time
 * rather than passed in, so it must be set before this is called.
 */
using FenneNia.Domain.Entity.MessageReq;
using FenneNia.LOL.Common;
using FenneNia.LOL.Interfaces;

namespace FenneNia.LOL.Services
{
    public class VoteEscService : BaseService,IVoteEscService
    {
        public void ReportGameStart(System.Action<byte[]> onResult, int Type)
        {
            var req = new ReportGameStartReq()
            {
                Type = Type,
                MatchId = UserInfo.MatchId
            };
            SendRequest(req, 91, onResult, "ReportGameStart");
        }
    }
}
