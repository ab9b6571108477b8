using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    /// <summary>
    /// 解说接单
    /// </summary>
    public class RefereeManagerOrderReq : IMessage {

        /// <summary>
        /// 接单ID
        /// </summary>
        public long OrderId { get; set; }
    }
}
