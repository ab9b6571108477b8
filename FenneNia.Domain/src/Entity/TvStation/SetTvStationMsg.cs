/*
 * Carries TV window flags: start fighting, change or refresh the URL, close the window, force
 * opening, and the opening mode.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvStation {
    public class SetTvStationMsg : IMessage {
        public bool IsStartFighting { get; set; }

        public bool IsChangeTvUrl { get; set; }

        public bool IsNeedCloseTvWindow { get; set; }

        /// <summary>
        /// Starts as true, so IsForceOpen reads true on a new message until set false, while the
        /// other bool flags start false.
        /// </summary>
        private  bool _isForceOopen = true;

        /// <summary>
        /// 是否强制打开
        /// </summary>
        public bool IsForceOpen
        {
            get { return _isForceOopen; }
            set { _isForceOopen = value; }
        }

        /// <summary>
        /// 刷新地址
        /// </summary>
        public bool IsRefreshUrl { get; set; }

        /// <summary>
        /// 开启直播间方式
        /// </summary>
        public EnumTvOpenType TvOpenType { get; set; }
    }
}
