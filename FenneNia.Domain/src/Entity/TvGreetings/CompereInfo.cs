/*
 * Holds a commentator's level and experience. CompereInfomations wraps it as the IMessage reply,
 * while CompereInfo itself is not a message.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class CompereInfo {

        /// <summary>
        /// 解说等级
        /// </summary>
        public int CompereLevel { get; set; }

        /// <summary>
        /// 解说经验
        /// </summary>
        public long CompereExp { get; set; }
    }

    public class CompereInfomations : IMessage {
        public CompereInfo CompereInfomation { get; set; }
    }

}
