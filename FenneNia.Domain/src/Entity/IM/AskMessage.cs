/*
 * Carries a list of message ids. The constructor starts the list empty, so callers can append ids
 * directly.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class AskMessage : IMessage
    {
        public List<long> MessageIds { get; set; }

        public AskMessage()
        {
            this.MessageIds = new List<long>();
        }
    }
}
