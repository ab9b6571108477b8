/*
 * Request keyed only by a long user id, with no other fields.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class GetCompereInfoReq : IMessage {
        /// <summary>
        /// userId
        /// </summary>
        public long UserId { get; set; }
    }
}
