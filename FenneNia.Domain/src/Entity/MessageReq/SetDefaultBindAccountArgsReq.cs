/*
 * Carries the BindId that GameService.SetDefaultGameAccount sends along with GameId.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
    public class SetDefaultBindAccountArgsReq : GameMessageReqBase
    {
        public long BindId { get; set; }
    }
}
