/*
 * Edits the start time of one match in a match list shared with its caller, either as a fixed
 * date, hour and minute or as a number of minutes after the previous match. The constructor stores
 * the list, the match number, the sign-up deadline and the BO type, checks whether earlier matches
 * force relative timing, then Init fills the pick lists and wires the command. SetRaceInfo, run by
 * that command, validates the choice, writes RaceDate and IntervalType into the model whose Id
 * equals the match number, unlocks the next match and sends a close-window message. Relative
 * entries are stored as text that never parses as a date, and every check here tells fixed and
 * relative entries apart that way.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Race.Models;
using FenneNia.Infrastructure.Messaging;
using FenneNia.UI.Controls;
using System.Text;

namespace FenneNia.Race.ViewModels
{
    public class SetRaceInfoViewModel : BindableBase
    {
        #region 字段
        public ICommand SetRaceInfoCmd { get; private set; }

        private string _raceDate = null;
        private string _raceHour = null;
        private string _raceMinutes = null;
        private bool _isFixedTime = false;
        private bool _isChecked = false;       
        private int _boCount = 0;       
        private string _showLastTime = null;
        private Dictionary<string, string> _showHour = null;
        private Dictionary<string, string> _showMinutes = null;
        private bool _isFirstOne = false;
        private Dictionary<string, string> _lastTime = null;
        private bool _isCanSelectDatetime = true;
        /// <summary>
        /// The caller's collection; both scans read every item in it, and SetRaceInfo writes
        /// RaceDate, IntervalType and IsUse on its items.
        /// </summary>
        ObservableCollection<SetRaceInfoModel> raceInfoModelList = null;

        //当前比赛序号
        private int _currentRaceCount = 0;
        //报名截止日期
        private DateTime _signEndTime;
        #endregion

        #region 构造函数
        /// <summary>
        /// currentRaceCount is matched against model Id values, and currentRaceCount + 1 is taken
        /// as the next match; CheckSelectDateTimeOperation runs before Init, which leaves IsChecked
        /// and IsCanSelectDatetime as that scan set them.
        /// </summary>
        public SetRaceInfoViewModel(ObservableCollection<SetRaceInfoModel> raceInfoModelList, int currentRaceCount, DateTime signEndTime, int boCount)
        {
            this.raceInfoModelList = raceInfoModelList;
            _currentRaceCount = currentRaceCount;
            _signEndTime = signEndTime;
            BoCount = boCount;
            // True for every match number except 1.
            IsFirstOne = _currentRaceCount != 1 ? true : false;            
            CheckSelectDateTimeOperation();
            Init();
        }

        /// <summary>
        /// Looks for an earlier match (Id below the current one) whose RaceDate is non-empty but
        /// not a parseable date, meaning it was set relative to its previous match. The first hit
        /// disables date picking and sets IsChecked, which later lets SetRaceInfo accept an empty
        /// RaceDate; with no hit both flags keep their defaults (true and false).
        /// </summary>
        private void CheckSelectDateTimeOperation()
        {
            DateTime dtTmp;
            foreach (var item in raceInfoModelList)
            {
                if (!DateTime.TryParse(item.RaceDate, out dtTmp) && item.Id < _currentRaceCount && !string.IsNullOrEmpty(item.RaceDate))
                {
                    IsCanSelectDatetime = false;
                    IsChecked = true;
                    break;
                }
            }
        } 
        #endregion

        #region 属性
        /// <summary>
        /// 设置比赛时
        /// </summary>
        public string RaceHour
        {
            get
            {
                return _raceHour;
            }
            set
            {
                _raceHour = value;
                OnPropertyChanged("RaceHour");
            }
        }

        /// <summary>
        /// 设置比赛分
        /// </summary>
        public string RaceMinutes
        {
            get
            {
                return _raceMinutes;
            }
            set
            {
                _raceMinutes = value;
                OnPropertyChanged("RaceMinutes");
            }
        }

        /// <summary>
        /// 设置比赛日期
        /// </summary>
        public string RaceDate
        {
            get
            {
                return _raceDate;
            }
            set
            {
                _raceDate = value;
                OnPropertyChanged("RaceDate");
            }
        }

        /// <summary>
        /// 比赛时长
        /// </summary>
        public Dictionary<string, string> LastTime
        {
            get
            {
                return _lastTime;
            }
            set
            {
                _lastTime = value;
                OnPropertyChanged("LastTime");
            }
        }

        /// <summary>
        /// 时
        /// </summary>
        public Dictionary<string, string> ShowHour
        {
            get
            {
                return _showHour;
            }
            set
            {
                _showHour = value;
                OnPropertyChanged("ShowHour");
            }
        }

        /// <summary>
        /// 分 
        /// </summary>
        public Dictionary<string, string> ShowMinutes
        {
            get
            {
                return _showMinutes;
            }
            set
            {
                _showMinutes = value;
                OnPropertyChanged("ShowMinutes");
            }
        }

        /// <summary>
        /// 页面ShowLastTime绑定值
        /// </summary>
        public string ShowLastTime
        {
            get
            {
                return _showLastTime;
            }
            set
            {
                _showLastTime = value;
                OnPropertyChanged("ShowLastTime");
            }
        }

        /// <summary>
        /// 是否是第一个比赛
        /// </summary>
        public bool IsFirstOne
        {
            get
            {
                return _isFirstOne;
            }
            set
            {
                _isFirstOne = value;
                OnPropertyChanged("IsFirstOne");
            }
        }

        /// <summary>
        /// 是否能选择比赛时间
        /// </summary>
        public bool IsCanSelectDatetime
        {
            get
            {
                return _isCanSelectDatetime;
            }
            set
            {
                _isCanSelectDatetime = value;
                OnPropertyChanged("IsCanSelectDatetime");
            }
        }

        /// <summary>
        /// 是否固定时间 IsFixedTime为false是上一比赛时间结束
        /// </summary>
        public bool IsFixedTime
        {
            get
            {
                return _isFixedTime;
            }
            set
            {
                _isFixedTime = value;
                OnPropertyChanged("IsFixedTime");
            }
        }

        /// <summary>
        /// 按钮
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Bo的类型
        /// </summary>
        public int BoCount
        {
            get
            {
                return _boCount;
            }
            set
            {
                _boCount = value;
                OnPropertyChanged("BoCount");
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void Init()
        {
            // Init runs once, from the constructor; the dictionaries are never cleared, so a
            // second call would pass duplicate keys to Add and throw.
            SetRaceInfoCmd = new RelayCommand(SetRaceInfo);
            IsFixedTime = true;
            if (ShowHour == null)
            {
                ShowHour = new Dictionary<string, string>();
            }
            // Hour keys are two-digit strings from "00" to "23" because ConvertDateTime pastes
            // them straight into the time text; the values are the labels shown.
            for (int i = 0; i < 24; i++)
            {
                if (i < 10)
                {
                    ShowHour.Add("0" + i, "0" + i + "时");
                }
                else
                {
                    ShowHour.Add(i.ToString(), i + "时");
                }
            }

            if (ShowMinutes == null)
            {
                ShowMinutes = new Dictionary<string, string>();
            }
            // Minute keys follow the same two-digit rule, "00" to "59".
            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                {
                    ShowMinutes.Add("0" + i, "0" + i + "分");
                }
                else
                {
                    ShowMinutes.Add(i.ToString(), i + "分");
                }
            }

            // Keys are the minute offsets for relative timing; SetRaceInfo inserts the chosen key,
            // such as "15", into the stored text.
            if (LastTime == null)
            {
                LastTime = new Dictionary<string, string>();
            }
            LastTime.Add("1", "1分钟");
            LastTime.Add("5", "5分钟");
            LastTime.Add("15", "15分钟");
            LastTime.Add("45", "45分钟");
            LastTime.Add("60", "60分钟");

            // Uses the first key each dictionary enumerates as the initial selection.
            RaceHour = ShowHour.Keys.First();
            RaceMinutes = ShowMinutes.Keys.First();
            ShowLastTime = LastTime.Keys.First();
        }

        /// <summary>
        /// 设置比赛信息
        /// 是否固定时间 IsFixedTime为false是上一时间结束
        /// </summary>
        private void SetRaceInfo()
        {
            // An empty date is accepted only when IsChecked is true; this test runs before the
            // branch, so it applies to fixed and relative timing alike.
            if (string.IsNullOrEmpty(RaceDate) && !IsChecked)
            {
                MetroMessageBox.Show("请选择比赛时间");
                return;
            }
            // If no model has this match's Id the method returns silently and the window stays
            // open.
            var addSetRaceInfoModel = raceInfoModelList.Where(r => r.Id == _currentRaceCount).FirstOrDefault();
            if (addSetRaceInfoModel == null)
            {
                return;
            }
            if (IsFixedTime == false)//比赛后时间选择
            {               
                // With ShowLastTime "15" the stored text becomes "上轮比赛后15分钟开始", which never parses
                // as a date, so later scans treat this match as relative.
                addSetRaceInfoModel.RaceDate = "上轮比赛后" + ShowLastTime + "分钟开始";
                DateTime dtTmp;
                foreach (var item in raceInfoModelList)
                {
                    // Clears the RaceDate of the first later match, in list order, that holds a
                    // fixed date; the Contains test skips relative text, and the break means only
                    // that one entry is cleared.
                    if (DateTime.TryParse(item.RaceDate, out dtTmp) && item.Id > addSetRaceInfoModel.Id && !item.RaceDate.Contains("上轮比赛后"))//指定了时间
                    {
                        item.RaceDate = string.Empty;
                        break;
                    }
                }
                addSetRaceInfoModel.IntervalType = (int)GameIntervalType.FromAfterFinish;//设置类型为比赛后时间选择
            }
            else//比赛时间选择
            {
                // The picked day, hour key and minute key are joined into text and parsed back; a
                // start exactly at the sign-up deadline is rejected too.
                var getDateTime = DateTime.Parse(ConvertDateTime(RaceDate, RaceHour, RaceMinutes));
                if (getDateTime <= _signEndTime)
                {
                    MetroMessageBox.Show("比赛时间不能早于报名结束时间！");
                    return;
                }
                string strMsg = "";
                DateTime dtTmp;
                foreach (var item in raceInfoModelList)
                {
                    // Only matches with a parseable date are compared, and the edited match itself
                    // is skipped because neither Id test holds for it. Earlier matches are checked
                    // as new minus earlier and later ones as later minus new, so the gap is always
                    // measured forward in time. Each call resets strMsg, so after the loop it is
                    // non-empty only when the break fired on a violation.
                    if (DateTime.TryParse(item.RaceDate, out dtTmp) && (item.Id < addSetRaceInfoModel.Id && GetCompareResult(getDateTime, dtTmp, BoCount, out strMsg) || 
                        item.Id > addSetRaceInfoModel.Id && GetCompareResult(dtTmp, getDateTime, BoCount, out strMsg)))
                    {
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(strMsg))
                {
                    MetroMessageBox.Show(strMsg);
                    return;
                }
                // Reached only when every gap passed; the stored date is the same built text, not
                // a reformatted DateTime.
                addSetRaceInfoModel.IntervalType = (int)GameIntervalType.RaceTimeSelection;//设置类型为比赛时间选择
                addSetRaceInfoModel.RaceDate = ConvertDateTime(RaceDate, RaceHour, RaceMinutes);
            }
            // Sets IsUse on the model with the following Id, if there is one.
            var nextRaceSetRaceInfoModel = raceInfoModelList.Where(r => r.Id == _currentRaceCount + 1).FirstOrDefault();//其他设置项可用
            if (nextRaceSetRaceInfoModel != null)
            {
               nextRaceSetRaceInfoModel.IsUse = true;
            }
            // Sends true under the "CloseWindowMessage" token; only a successful save gets here,
            // since every failed check returns earlier.
            Messenger.Default.Send(true, "CloseWindowMessage");
        }

        /// <summary>
        /// 判断两场比赛的时间间隔是否不符合Bo类型的要求
        /// </summary>
        /// <param name="obj">当前设置时间</param>
        /// <param name="obj2">当前记录的</param>
        /// <param name="index">Bo类型</param>
        private bool GetCompareResult(DateTime obj, DateTime obj2, int index,out string message)
        {
            // obj is expected to be the later time. Whole hours are Days times 24 plus the Hours
            // part, so minutes are dropped: a gap of 3 h 59 min counts as 3 and fails the BO3
            // minimum of 4, and a negative gap always fails. Returns true with message set when
            // the gap breaks the rule; for a BO value other than BO1, BO3 or BO5 it returns false
            // with an empty message.
            TimeSpan timeObj = obj.Subtract(obj2);
            message = "";
            var totalHours = timeObj.Days * 24 + timeObj.Hours;

            switch (index)
            {
                case (int)MatchCountType.BO1:
                    // Allowed range is 2 to 167 whole hours; 168 itself fails, and BO3 and BO5
                    // differ only in the lower bound.
                    if (totalHours < 2 || totalHours >= 168)
                    {
                        message = "BO1时间间隔最小不能小于2小时，最大不能大于168小时";
                        return true;
                    }
                    break;
                case (int)MatchCountType.BO3:
                    if (totalHours < 4 || totalHours >= 168)
                    {
                        message = "BO3时间间隔最小不能小于4小时，最大不能大于168小时";
                        return true;
                    }
                    break;
                case (int)MatchCountType.BO5:
                    if (totalHours < 7 || totalHours >= 168)
                    {
                        message = "BO5时间间隔最小不能小于7小时，最大不能大于168小时";
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Keeps only the date part of dateTime, parsed by Convert.ToDateTime under the current
        /// culture, then appends hour and minutes as given with seconds "00". Month and day are not
        /// zero-padded, so day 5 of month 3 with "09" and "30" gives "&lt;year&gt;-3-5 09:30:00".
        /// </summary>
        private string ConvertDateTime(string dateTime, string hour, string minutes)
        {
            StringBuilder sb = new StringBuilder();

            DateTime now = Convert.ToDateTime(dateTime);
            sb.Append(now.Year + "-");
            sb.Append(now.Month + "-");
            sb.Append(now.Day + " ");

            sb.Append(hour + ":");
            sb.Append(minutes + ":");
            sb.Append("00");

            return sb.ToString();
        }
        #endregion
    }
}
