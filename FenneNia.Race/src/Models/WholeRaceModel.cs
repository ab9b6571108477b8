/*
 * Adds display logic for one race card on top of the shared race fields: a status image, an
 * enrollment period, a lock flag, bonus details and the next-round time. Callers set SystemTime,
 * RoundBeginDateTime and TimeDifference. TimeModel then picks how the round time is shown, and the
 * TimeDifference setter splits the remaining time into six single-digit strings. Computed getters
 * such as StatusImage and TimeModel are recalculated on every read, but no setter here raises a
 * change for them.
 */
using System;

namespace FenneNia.Race.Models
{
    public class WholeRaceModel : RaceInfoModel
    {
        /// <summary>
        /// 显示图片路径
        /// </summary>
        public string StatusImage{get { return StatusCodeToImage(); }}
        /// <summary>
        /// Pack-relative resource paths in this assembly, one image per status, chosen by
        /// StatusCodeToImage.
        /// </summary>
        public const string SignUpImagePath = "/FenneNia.Race;component/Resources/Images/race_status_signup.png";
        public const string NotStartedImagePath = "/FenneNia.Race;component/Resources/Images/race_status_notstarted.png";
        public const string GoOnImagePath = "/FenneNia.Race;component/Resources/Images/race_status_goon.png";
        public const string RaceEndImagePath = "/FenneNia.Race;component/Resources/Images/race_status_end.png";

        public string RacePeriod
        {
            get
            {
                // Uses the same MM.dd-MM.dd enrollment format as RaceManageModel and is rebuilt on
                // every read.
                _raceTime = string.Format("{0}.{1}-{2}.{3}",
                                          EnrollBeginTime.Month.ToString("00"),
                                          EnrollBeginTime.Day.ToString("00"),
                                          EnrollEndTime.Month.ToString("00"),
                                          EnrollEndTime.Day.ToString("00"));
                return _raceTime;
            }
        }

        private string _raceTime;

        /// <summary>
        /// 是否报名中
        /// </summary>
        public bool IsEnabled
        {
            // True only for EnrollStatus 1; zero and every other code count as not enrolling.
            get
            {
                if (EnrollStatus == 1)
                {
                    return true;
                }
                return false;
            }
        }

        public int RaceEnrollCount
        {
            // Wraps the inherited EnrollCount to add notification, and skips the notification when
            // the count is unchanged.
            get { return EnrollCount; }
            set
            {
                if (EnrollCount != value)
                {
                    EnrollCount = value;
                    OnPropertyChanged(() => RaceEnrollCount);
                }
            }
        }

        private RaceBonusDetails _bonusDetailsInfo;
        public RaceBonusDetails BonusDetailsInfo
        {
            get {
                // Created empty on first read so bindings never see null, with all amounts reading
                // 0; assigning null and reading again creates a fresh one.
                return _bonusDetailsInfo ?? (_bonusDetailsInfo = new RaceBonusDetails());
            }
            set
            {
                _bonusDetailsInfo = value;
                OnPropertyChanged(()=>BonusDetailsInfo);
            }
        }

        public bool IsShowLock
        {
            get
            {
                // Only the exact, case-sensitive text "yes" shows the lock; "Yes", an empty string
                // and null do not.
                if (!string.IsNullOrEmpty(IsRacePwd) && string.Equals(IsRacePwd, "yes"))
                {
                    return true;
                }

                return false;
            }
        }

        #region 界面使用
        public ShowTimeModel TimeModel {
            get { return GetTimeModel();}
        }

        private DateTime _systemTime;
        /// <summary>
        /// The current time as supplied by the caller, which GetTimeModel compares with
        /// RoundBeginDateTime.
        /// </summary>
        public DateTime SystemTime
        {
            get { return _systemTime; }
            set {
                _systemTime = value;
                OnPropertyChanged(() => SystemTime);
            }
        }

        private DateTime _roundBeginDateTime;
        /// <summary>
        /// While this stays at its default DateTime.MinValue, TimeModel reports Error.
        /// </summary>
        public DateTime RoundBeginDateTime
        {
            get { return _roundBeginDateTime; }
            set
            {
                _roundBeginDateTime = value;
                OnPropertyChanged(()=>RoundBeginDateTime);

            }
        }

        public string RoundBeginDate
        {
            // Zero-padded year, month and day joined by hyphens.
            get { return string.Format("{0}-{1}-{2}", RoundBeginDateTime.Year.ToString("0000"), RoundBeginDateTime.Month.ToString("00"), RoundBeginDateTime.Day.ToString("00")); }
        }

        public string RoundBeginTime
        {
            // Hours and minutes in 24-hour form with spaces around the colon, such as "08 : 05".
            get { return string.Format("{0} : {1}",RoundBeginDateTime.Hour.ToString("00"),RoundBeginDateTime.Minute.ToString("00"));}
        }

        private TimeSpan _timeDifference;
        public TimeSpan TimeDifference
        {
            get { return _timeDifference; }
            set
            {
                _timeDifference = value;
                OnPropertyChanged(() => TimeDifference);

                // Uses only the Hours, Minutes and Seconds components, so whole days are not
                // shown. A span of 1 day, 3 hours, 5 minutes and 9 seconds yields
                // "0","3","0","5","0","9".
                OneHour = TimeDifference.Hours.ToString("00").Substring(0, 1);
                TwoHour = TimeDifference.Hours.ToString("00").Substring(1, 1);

                OneMinute = TimeDifference.Minutes.ToString("00").Substring(0, 1);
                TwoMinute = TimeDifference.Minutes.ToString("00").Substring(1, 1);

                OneSecond = TimeDifference.Seconds.ToString("00").Substring(0, 1);
                TwoSecond = TimeDifference.Seconds.ToString("00").Substring(1, 1);
            }
        }

        private string _oneHour;
        public string OneHour
        {
            get { return _oneHour; }
            set
            {
                _oneHour = value;
                OnPropertyChanged(()=>OneHour);
            }
        }

        private string _twoHour;
        public string TwoHour
        {
            get { return _twoHour; }
            set
            {
                _twoHour = value;
                OnPropertyChanged(() => TwoHour);
            }
        }

        private string _oneMinute;
        public string OneMinute
        {
            get { return _oneMinute; }
            set
            {
                _oneMinute = value;
                OnPropertyChanged(() => OneMinute);
            }
        }

        private string _twoMinute;
        public string TwoMinute
        {
            get { return _twoMinute; }
            set
            {
                _twoMinute = value;
                OnPropertyChanged(() => TwoMinute);
            }
        }

        private string _oneSecond;
        public string OneSecond
        {
            get { return _oneSecond; }
            set
            {
                _oneSecond = value;
                OnPropertyChanged(() => OneSecond);
            }
        }

        private string _twoSecond;
        public string TwoSecond
        {
            get { return _twoSecond; }
            set
            {
                _twoSecond = value;
                OnPropertyChanged(()=>TwoSecond);
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Enrollment takes precedence, so EnrollStatus 1 gives the signup image even while
        /// RaceStatus is 2. Otherwise RaceStatus 1 means not started, 2 means in progress, and any
        /// other value, including 0, means ended.
        /// </summary>
        private string StatusCodeToImage()
        {
            // 判断赛事是否在报名中、未开始、进行中、已结束
            return EnrollStatus == 1 ? SignUpImagePath : RaceStatus == 1 ? NotStartedImagePath : RaceStatus == 2 ? GoOnImagePath : RaceEndImagePath;
        }

        /// <summary>
        /// 显示模式
        /// </summary>
        private ShowTimeModel GetTimeModel()
        {
            // An ended race shows the end text regardless of times; next an unset round time gives
            // Error, and only then are the two times compared.
            if (RaceStatus == 3)
            {
                return ShowTimeModel.TextEnd;
            }

            if (DateTime.Equals(RoundBeginDateTime, DateTime.MinValue))
            {
                return ShowTimeModel.Error;
            }

            // With SystemTime at 10:00 and the round at 20:00 the same day, SystemTime plus 24
            // hours is later, so the result is CountDown. A round 30 hours ahead gives Calendar. A
            // round exactly 24 hours ahead compares equal and still gives CountDown, and a round
            // at or before SystemTime gives TextGoOn.
            if(SystemTime.CompareTo(RoundBeginDateTime) < 0 )
            {
                if(SystemTime.AddHours(24).CompareTo(RoundBeginDateTime)<0)
                {
                    return ShowTimeModel.Calendar;
                }
                return ShowTimeModel.CountDown;
            }

            return ShowTimeModel.TextGoOn;
        }
        #endregion
    }
}
