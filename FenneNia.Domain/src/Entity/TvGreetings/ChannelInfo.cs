/*
 * Identifies a channel by a long id and a display name.
 */
namespace FenneNia.Domain.Entity.TvGreetings {
    public class ChannelInfo {
        public long ChannelId { get; set; }
        public string ChannelName { get; set; }
    }
}
