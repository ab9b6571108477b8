/*
 * Holds the display state for one tournament card in the featured list, on top of the race data it
 * inherits from RaceInfoModel. Every backing-field property raises change notification under its
 * own name, so the card's bindings update when HotRaceViewModel.ConvertToHotRace fills it. The
 * four Enable/Disable auto-properties raise no notification. RaceTimeRange is built from StartTime
 * and EndTime each time it is read.
 */
using FenneNia.Race.Models;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 热门赛事中单项赛事的子赛事
    /// </summary>
    public class HotRaceItemViewModel : RaceInfoModel 
    {
        #region 个性化属性
        /// <summary>
        /// Backing fields for the notifying properties below; each one is written only through its
        /// setter, so the matching change event fires.
        /// </summary>
        private string _itemBackGroundPath;
        private string _goldPath;
        private bool _isShadow;
        private string _startTime;
        private string _endTime;
        private string _raceTitle;
        private string _rmb;
        private string _rmbColor;
        private bool _isToGray;
        private bool _isChanged;
        #endregion

        #region 属性
        /// <summary>
        /// 鼠标进入时背景的颜色
        /// </summary>
        public string EnableBackeground { get; set; }

        /// <summary>
        /// 鼠标离开时背景的颜色
        /// </summary>
        public string DisableBackeground { get; set; }

        /// <summary>
        /// 使用鼠标进入时勋章
        /// </summary>
        public string EnableGold { get; set; }

        /// <summary>
        /// 鼠标离开后勋章
        /// </summary>
        public string DisableGold { get; set; }

        /// <summary>
        /// Image source for the card background; ConvertToHotRace sets it only when the server
        /// sends a LargeImage, so otherwise it stays null.
        /// </summary>
        public string ItemBackGroundPath
        {
            get
            {
                return _itemBackGroundPath;
            }
            set
            {
                _itemBackGroundPath = value;
                OnPropertyChanged("ItemBackGroundPath"); 
            }
        }

        /// <summary>
        /// 勋章地址
        /// </summary>
        public string GoldPath
        {
            get
            {
                return _goldPath;
            }
            set
            {
                _goldPath = value; 
                OnPropertyChanged("GoldPath");
            }
        }

        /// <summary>
        /// 是否用阴影遮罩
        /// </summary>
        public bool IsShadow
        {
            get
            {
                return _isShadow;
            }
            set
            {
                _isShadow = value;
                OnPropertyChanged("IsShadow");
            }
        }

        /// <summary>
        /// 赛事报名开始时间
        /// </summary>
        public string StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// 赛事报名结束时间
        /// </summary>
        public string EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// 子赛事的标题
        /// </summary>
        public string RaceTitle
        {
            get
            {
                return _raceTitle;
            }
            set
            {
                _raceTitle = value;
                OnPropertyChanged("RaceTitle");
            }
        }

        /// <summary>
        /// 报名所需要花费的值
        /// </summary>
        public string Rmb
        {
            get
            {
                return _rmb;
            }
            set
            {
                _rmb = value;
                OnPropertyChanged("Rmb");
            }
        }

        /// <summary>
        /// 赛事报名时间
        /// </summary>
        public string RaceTimeRange
        {
            // Built on every read rather than stored, for example StartTime A and EndTime B give
            // "报名时间：A---B"; a null time contributes an empty string to the concatenation.
            get
            {
                return "报名时间：" + StartTime + "---" + EndTime;
            }
        }

        /// <summary>
        /// Colour text for the fee; the shown code never assigns it, so it stays null unless set
        /// elsewhere.
        /// </summary>
        public string RmbColor
        {
            get
            {
                return _rmbColor;
            }
            set
            {
                _rmbColor = value;
                OnPropertyChanged("RmbColor");
            }
        }

        /// <summary>
        /// 是否置灰
        /// </summary>
        public bool IsToGray
        {
            // ConvertToHotRace sets this to true for every card it builds.
            get { return _isToGray; }
            set { _isToGray = value;
                OnPropertyChanged("IsToGray");
            }
        }

        /// <summary>
        /// 用于提醒调用此热门赛事ViewModel的View更换DataTemplate
        /// </summary>
        public bool IsChanged
        {
            // Flag the view watches to switch data templates; ConvertToHotRace sets it to false
            // initially.
            get
            {
                return _isChanged;
            }
            set
            {
                _isChanged = value;
                OnPropertyChanged("IsChanged");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves every string null and every flag false until a converter fills the properties.
        /// </summary>
        public HotRaceItemViewModel()
        {
            
        }
        #endregion
    }
}
