/*
 * Answers the ready check of MatchId with an integer Status code.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
    public class ConfirmReadyArgsReq : GameMessageReqBase
    {
        public string MatchId { get; set; }

        public int Status { get; set; }
    }
}
