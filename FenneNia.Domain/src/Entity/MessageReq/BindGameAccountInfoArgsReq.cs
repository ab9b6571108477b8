/*
 * Binds a game account by RegionId and NickName; GameService.BindingMyGameAccount also fills
 * GameId.
 */
namespace FenneNia.Domain.Entity.MessageReq
{
    public class BindGameAccountInfoArgsReq : GameMessageReqBase
    {
        public int RegionId { get; set; }

        public string NickName { get; set; }
    }
}
