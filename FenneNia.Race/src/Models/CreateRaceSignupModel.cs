/*
 * Describes one selectable area for race creation, holding its area id, area name and game type.
 * Every setter raises change notification so bindings refresh.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Race.Models
{
    /// <summary>
    /// 创建赛事的地区
    /// </summary>
    public class CreateRaceSignupModel : BindableBase
    {
        private int _areaId;
        /// <summary>
        /// 地区Id
        /// </summary>
        public int AreaId
        {
            get { return _areaId; }
            // Notification is raised even when the new value equals the old one.
            set
            {
                _areaId = value;
                OnPropertyChanged("AreaId");
            }
        }

        private string _areaName;
        /// <summary>
        /// 地区名称
        /// </summary>
        public string AreaName
        {
            get { return _areaName; }
            set
            {
                _areaName = value;
                OnPropertyChanged("AreaName");
            }
        }

        private int _gameTypeId;
        /// <summary>
        /// 游戏Id
        /// </summary>
        public int GameTypeId
        {
            get { return _gameTypeId; }
            set
            {
                _gameTypeId = value;
                OnPropertyChanged("GameTypeId");
            }
        }

        /// <summary>
        /// Returning AreaName lets a list or combo box without a template show the area name; the
        /// result is null while the name is unset.
        /// </summary>
        public override string ToString()
        {
            return AreaName;
        }
    }
}
