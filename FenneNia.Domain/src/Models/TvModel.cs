namespace FenneNia.Domain.Models
{
    /// <summary>
    /// TV model
    /// </summary>
    public class TvModel
    {
        /// <summary>
        /// 频道id
        /// </summary>
        public int ChannelId { get; set; }


        /// <summary>
        /// 频道名称
        /// </summary>
        public string ChannelName { get; set; }


        /// <summary>
        /// 普通直播地址
        /// </summary>
        public string CommonTvUrl { get; set; }
    }
}
