/*
 * Starts matching, carrying BetGold as a whole-number gold amount.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
	public class StartMatchArgsReq: GameMessageReqBase
	{
		public int BetGold { get; set; }
	}
}
