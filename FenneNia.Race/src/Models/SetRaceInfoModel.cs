/*
 * Describes one stage row when race times are being set. RaceDate, IsUse and PhaseNum notify
 * bindings, while the other properties are plain. Instances compare by PhaseNum through
 * IComparable, so a default sort orders stages by phase number.
 */
using System;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Race.Models
{
    public class SetRaceInfoModel:BindableBase,IComparable
    {
        /// <summary>
        /// 拼团类型
        /// </summary>
        public int IntervalType { get; set; }
        /// <summary>
        /// 拼团值
        /// </summary>
        public int IntervalTime { get; set; }

        /// <summary>
        /// 阶段名称 /key
        /// </summary>
        public string PhaseName { get; set; } 

        //界面需要展示的数据
        /// <summary>
        /// 开赛时间
        /// </summary>
        private string _raceDate;
        public string RaceDate
        {
            get { return _raceDate; }
            set
            {
                _raceDate = value;
                OnPropertyChanged("RaceDate");
            }
        }

        private bool _isUse;
        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
                OnPropertyChanged("IsUse");
            }
        }

        private string _phaseNum;
        /// <summary>
        /// 阶段期数
        /// </summary>
        public string PhaseNum
        {
            get { return _phaseNum; }
            set
            {
                _phaseNum = value;
                OnPropertyChanged("PhaseNum");
            }
        }

        /// <summary>
        /// 间隔小时
        /// </summary>
        public string Phase { get; set; }

        /// <summary>
        /// 阶段时间Id
        /// </summary>
        private int _id;
        /// <summary>
        /// Id and DisplayName raise no change notification.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 阶段名称 /显示给用户看
        /// </summary>
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// 按阶段期数比较两个对象的先后
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Null or an object of a different type returns -1, placing this instance first.
            SetRaceInfoModel model = obj as SetRaceInfoModel;
            if (model == null)
                return -1;
            int left;
            int right;
            //数字比较
            if(int.TryParse(PhaseNum,out left)&&int.TryParse(model.PhaseNum,out right))
            {
                // When both are numeric they sort ascending by value, so "2" precedes "10", an
                // order an ordinal string compare would reverse.
                return left - right;
            }
            // A numeric phase number always sorts before a non-numeric one.
            if(int.TryParse(PhaseNum,out left))
            {
                return -1;
            }
            // If only the other phase number is numeric, it goes first. Otherwise both fall to an
            // ordinal string compare, where "Z" precedes "a" and a null PhaseNum sorts before any
            // text.
            if(int.TryParse(model.PhaseNum,out right))
            {
                return 1;
            }

            //剩余的情况 以字符串来比较
            return String.Compare(PhaseNum, model.PhaseNum, System.StringComparison.Ordinal);
        }
    }
}
