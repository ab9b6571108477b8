/*
 * Channel notification carrying a long sender id, a description, a string target and an int type.
 */
using System;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvStation {
    public class NotifyChannel : IMessage {
        public long FromId { set; get; }
        public string Des { set; get; }
        public string To { set; get; }
        public int Type { set; get; }
    }
}
