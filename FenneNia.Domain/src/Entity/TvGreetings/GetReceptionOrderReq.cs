/*
 * Requests reception orders for a game, with a count, a random-match type and a URL type.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class GetReceptionOrderReq : IMessage {
        public long GameId { get; set; }
        public long Count { get; set; }
        public int MatchRandomType { get; set; }
        public long UrlType { get; set; }
    }
}
