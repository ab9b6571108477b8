/*
 * Holds one selectable time entry for race creation: an id, a display name, a phase and notifying
 * time text, plus a culture that is created on first read.
 */
using System.Globalization;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Race.Models
{
    public class CreateRaceTimeModel:BindableBase
    {
        private int _id;
        private string _displayName;

        private string _timeCotent;
        public string TimeCotent
        {
            get { return _timeCotent; }
            set
            {
                _timeCotent = value;
                OnPropertyChanged("TimeCotent");
            }
        }

        private CultureInfo _culture;
        public CultureInfo Culture
        {
            // The first read creates the culture and stores it through the setter, and later reads
            // return the stored one. A culture assigned before the first read is kept.
            get { return _culture ?? (_culture = Culture = CultureInfo.CreateSpecificCulture("zh-CHS"));}
            set { _culture = value; }
        }

        /// <summary>
        /// 当前期数
        /// </summary>
        public string Phase { get; set; }

        /// <summary>
        /// 阶段时间Id
        /// </summary>
        public int Id
        {
            // Id and DisplayName raise no change notification, unlike TimeCotent.
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 显示名字
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
    }
}
