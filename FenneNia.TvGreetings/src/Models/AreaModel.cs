/*
 * Describes one game area a referee can choose, with its server region id, the nickname used
 * there, a display name and whether it is the default or currently up.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.TvGreetings.Models
{
    public class AreaModel : BindableBase
    {
        public AreaModel()
        {
            // These are the starting values until the area is filled in; by its documented
            // meaning, Status false stands for a server under maintenance.
            Id = -1;
            IsDefault = false;
            Status = false;
        }

        public long Id { get; set; }

        //对应服务器ID
        public int RegionId { get; set; }

        private string _gameNickName;
        /// <summary>
        /// 士官昵称的游戏区
        /// </summary>
        public string GameNickName
        {
            get { return _gameNickName; }
            // Only the three properties routed through SetProperty can notify bindings; the
            // auto-properties never raise change events.
            set { SetProperty(ref _gameNickName, value); }
        }

        private string _areaName;
        /// <summary>
        /// 游戏区
        /// </summary>
        public string AreaName
        {
            get { return _areaName; }
            set { SetProperty(ref _areaName, value); }
        }

        /// <summary>
        /// 游戏区以及游戏昵称
        /// </summary>
        public string AreaNameAndGameNickName { get; set; }

       
        private bool _isDefault;
        /// <summary>
        /// 是否是默认的游戏区
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        /// <summary>
        /// 状态
        /// true:服务器正常
        /// false:服务器维护中
        /// </summary>
        public bool Status { get; set; }
    }
}
