/*
 * Holds the channel, the video content string (null until set) and the user id.
 */
using FenneNia.Domain.Entity.Main;

namespace FenneNia.Domain.Entity.TvStation
{
    public class VideoMessageInfo
    {
        public ChannelInfo channelInfo { get; set; }
        public string videoContent = null;
        public long userId { get; set; }
    }
}
