/*
 * Carries one chat message: the sender's name and id, a display name, the time as text, and the
 * body.
 */
using System;

namespace FenneNia.TvStation.Model
{
    public class MessageModel
    {
        public int Uid { get; set; }

        public string FromName { get; set; }

        public long FromId { get; set; }

        public String Name { get; set; }

        public String MsgTime { get; set; }

        public String Content { get; set; }
    }
}
