/*
 * Request that carries only the MatchId of the finished match.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
    public class ReportGameOverArgsReq : GameMessageReqBase
    {
        public string MatchId { get; set; }
    }
}
