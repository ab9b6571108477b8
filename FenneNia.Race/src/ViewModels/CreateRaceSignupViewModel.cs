/*
 * Holds the tournament entry form's choices and sign-up window for data binding, gives them
 * defaults and checks them. Each option list is a dictionary, and Init makes its first key the
 * default selection. The area list is instead rebuilt from DictionaryArea whenever a game id
 * arrives on the messenger. The string sign-up times are the editable values, and their setters
 * keep the DateTime RaceStartTime and RaceEndTime in step for ValidationData to compare.
 * ReleaseViewModel empties every selection and list so the same instance can be filled again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Race.Models;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 创建赛事报名界面处理
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeThisQualifier"), SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    public class CreateRaceSignupViewModel : BindableBase, Interfaces.ICreateRace
    {
        /// <summary>
        /// 比赛项目
        /// </summary>
        private Dictionary<string, string> _dicContestType;

        /// <summary>
        /// 区域
        /// </summary>
        private Dictionary<string, BaseGameArea> _dicArea;

        /// <summary>
        /// 财富集
        /// </summary>
        private Dictionary<string, string> _dicWealthSet;

        /// <summary>
        /// BO
        /// </summary>
        private Dictionary<string, string> _dicBoCount;

        /// <summary>
        /// 存储位置与其对应的区域
        /// </summary>
        private Dictionary<string, List<CreateRaceSignupModel>> _dictionaryArea;

        /// <summary>
        /// Holds a key of DicContestType; Init sets it to the first key, or to an empty string when
        /// that dictionary is empty.
        /// </summary>
        private string _currentContestType;

        private string _currentArea;

        private string _currentWealthSet;

        private string _currentBoCount;

        /// <summary>
        /// Text of the sign-up start as bound to the view; the parsed value lives in
        /// _raceStartTime, and the two change together only through SignupStartTime.
        /// </summary>
        private string _signupStartTime;

        private string _signupEndTime;

        private DateTime _raceStartTime;

        private DateTime _raceEndTime;

        private CultureInfo _culture;

        /// <summary>
        /// 创建赛事报名构造函数
        /// </summary>
        public CreateRaceSignupViewModel()
        {
            // Only string messages sent with the token PushGameIdMessage reach GetGameIdAction,
            // which swaps the area list for that game; nothing in this class removes the
            // registration.
            Messenger.Default.Register<string>(this, "PushGameIdMessage", GetGameIdAction);
        }

        /// <summary>
        /// 比赛项目
        /// </summary>
        public Dictionary<string, string> DicContestType
        {
            get
            {
                // Lazily creates an empty dictionary so bindings and Init never read null;
                // assigning null just makes the next read create a fresh one.
                return this._dicContestType ?? (this._dicContestType = new Dictionary<string, string>());
            }
            set
            {
                this._dicContestType = value;
                this.OnPropertyChanged("DicContestType");
            }
        }

        /// <summary>
        /// 区域
        /// </summary>
        public Dictionary<string, BaseGameArea> DicArea
        {
            get
            {
                return this._dicArea ?? (this._dicArea = new Dictionary<string, BaseGameArea>());
            }
            set
            {
                this._dicArea = value;
                this.OnPropertyChanged("DicArea");
            }
        }

        /// <summary>
        /// 财富集
        /// </summary>
        public Dictionary<string, string> DicWealthSet
        {
            get
            {
                return this._dicWealthSet ?? (this._dicWealthSet = new Dictionary<string, string>());
            }
            set
            {
                this._dicWealthSet = value;
                this.OnPropertyChanged("DicWealthSet");
            }
        }

        /// <summary>
        /// 比赛项目
        /// </summary>
        public string CurrentContestType
        {
            get
            {
                return this._currentContestType;
            }
            set
            {
                this._currentContestType = value;
                this.OnPropertyChanged("CurrentContestType");
            }
        }

        /// <summary>
        /// 区域
        /// </summary>
        public string CurrentArea
        {
            get
            {
                return this._currentArea;
            }
            set
            {
                this._currentArea = value;
                this.OnPropertyChanged("CurrentArea");
            }
        }

        /// <summary>
        /// 财富集
        /// </summary>
        public string CurrentWealthSet
        {
            get
            {
                return this._currentWealthSet;
            }
            set
            {
                this._currentWealthSet = value;
                this.OnPropertyChanged("CurrentWealthSet");
            }
        }

        /// <summary>
        /// BO
        /// </summary>
        public Dictionary<string, string> DicBoCount
        {
            get
            {
                return this._dicBoCount ?? (this._dicBoCount = new Dictionary<string, string>());
            }
            set
            {
                this._dicBoCount = value;
                this.OnPropertyChanged("DicBoCount");
            }
        }

        /// <summary>
        /// BO的值
        /// </summary>
        public string CurrentBoCount
        {
            get
            {
                return this._currentBoCount;
            }
            set
            {
                this._currentBoCount = value;
                this.OnPropertyChanged("CurrentBoCount");
            }
        }

        /// <summary>
        /// 报名开始时间
        /// </summary>
        public string SignupStartTime
        {
            get
            {
                return this._signupStartTime;
            }
            set
            {
                // Parses before storing the text, so a string Convert.ToDateTime cannot read
                // throws FormatException and leaves both the text and RaceStartTime as they were.
                // Parsing uses the current thread culture, not the Culture property. An empty or
                // null value maps to DateTime.MinValue.
                this.RaceStartTime = string.IsNullOrEmpty(value) ? DateTime.MinValue : Convert.ToDateTime(value);
                this._signupStartTime = value;
                this.OnPropertyChanged("SignupStartTime");
            }
        }

        /// <summary>
        /// 报名结束时间
        /// </summary>
        public string SignupEndTime
        {
            get
            {
                return this._signupEndTime;
            }
            set
            {
                // Mirrors SignupStartTime: empty text gives DateTime.MinValue for RaceEndTime, the
                // value ValidationData compares against RaceStartTime.
                this.RaceEndTime = string.IsNullOrEmpty(value) ? DateTime.MinValue : Convert.ToDateTime(value);
                this._signupEndTime = value;
                this.OnPropertyChanged("SignupEndTime");
            }
        }

        /// <summary>
        /// 语言环境
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return this._culture;
            }
            set
            {
                this._culture = value;
                this.OnPropertyChanged("Culture");
            }
        }

        /// <summary>
        /// 比赛时间
        /// </summary>
        public DateTime RaceStartTime
        {
            get
            {
                return this._raceStartTime;
            }
            set
            {
                this._raceStartTime = value;
                this.OnPropertyChanged("RaceStartTime");
            }
        }

        /// <summary>
        /// 比赛时间
        /// </summary>
        public DateTime RaceEndTime
        {
            get
            {
                return this._raceEndTime;
            }
            set
            {
                this._raceEndTime = value;
                this.OnPropertyChanged("RaceEndTime");
            }
        }

        /// <summary>
        /// 查询出存储位置与其对应的区域
        /// </summary>
        public Dictionary<string, List<CreateRaceSignupModel>> DictionaryArea
        {
            get
            {
                return this._dictionaryArea ?? (this._dictionaryArea = new Dictionary<string, List<CreateRaceSignupModel>>());
            }
            set
            {
                this._dictionaryArea = value;
                this.OnPropertyChanged("DictionaryArea");
            }
        }

        /// <summary>
        /// 初始化源数据
        /// </summary>
        public void Init()
        {
            this.Culture = CultureInfo.CreateSpecificCulture("zh-CHS");
            // Each selection defaults to the first key in the dictionary's enumeration order, so
            // the dictionaries must be filled before Init runs; an empty one gives an empty
            // string.
            this.CurrentArea = this.DicArea.Count == 0 ? string.Empty : this.DicArea.First().Key;
            this.CurrentContestType = this.DicContestType.Count == 0 ? string.Empty : this.DicContestType.First().Key;
            this.CurrentWealthSet = this.DicWealthSet.Count == 0 ? string.Empty : this.DicWealthSet.First().Key;
            this.CurrentBoCount = this.DicBoCount.Count == 0 ? string.Empty : this.DicBoCount.First().Key;

            // The clock is read twice, so the end time can trail the start by a few ticks more
            // than one day.
            var m = DateTime.Now;
            var n = DateTime.Now.AddDays(1);
            // The parts are joined without zero padding, so 9:05:07 becomes "9:5:7". Assigning
            // through the property also sets RaceStartTime via the parse in its setter.
            this.SignupStartTime = m.Year + "-" + m.Month + "-" + m.Day + " " + m.Hour + ":" + m.Minute + ":" + m.Second;
            this.SignupEndTime = n.Year + "-" + n.Month + "-" + n.Day + " " + n.Hour + ":" + n.Minute + ":" + n.Second;
        }

        /// <summary>
        /// 校验合法性
        /// </summary>
        /// <returns></returns>
        public string ValidationData()
        {
            // Returns the message of the first failing check; an empty string means the form
            // passed.
            if (string.IsNullOrEmpty(this.SignupStartTime))
            {
                return "报名开始时间不能为空";
            }
            if (string.IsNullOrEmpty(this.SignupEndTime))
            {
                return "结束时间不能为空";
            }
            // Compares the parsed DateTime values, not the strings; equal start and end pass.
            return this.RaceStartTime > this.RaceEndTime ? "报名开始时间，不能大于报名结束时间" : string.Empty;
        }

        /// <summary>
        /// 释放数据
        /// </summary>
        public void ReleaseViewModel()
        {
            this.Culture = CultureInfo.CreateSpecificCulture("zh-CHS");
            this.CurrentArea = string.Empty;
            this.CurrentContestType = string.Empty;
            this.CurrentWealthSet = string.Empty;
            this.CurrentBoCount = string.Empty;
            // Clearing the time strings also resets RaceStartTime and RaceEndTime to
            // DateTime.MinValue through their setters.
            this.SignupStartTime = string.Empty;
            this.SignupEndTime = string.Empty;
            // The dictionaries are emptied in place rather than replaced, so no property change is
            // raised for them, and the same instances are reused when they are filled again.
            this.DicArea.Clear();
            this.DicBoCount.Clear();
            this.DicContestType.Clear();
            this.DicWealthSet.Clear();
            this.DictionaryArea.Clear();
        }

        /// <summary>
        /// 通过游戏ID查询对应的区域
        /// </summary>
        /// <param name="obj">游戏ID</param>
        private void GetGameIdAction(string obj)
        {
            // Invoke runs the body synchronously on the UI thread, whichever thread sent the
            // message, and the sender waits until it finishes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // When no key matches, FirstOrDefault on the pairs yields a default pair whose
                // Value is null. The check below catches it and leaves the previous area list in
                // place.
                var data = this.DictionaryArea.FirstOrDefault(p => p.Key == obj).Value;
                if (data == null)
                {
                    return;
                }
                // Builds a new dictionary keyed by the AreaId text and assigns it, which raises
                // DicArea's change; a duplicate AreaId makes ToDictionary throw ArgumentException.
                this.DicArea = data.ToDictionary(item => item.AreaId.ToString(), item => new BaseGameArea
                {
                    AreaName = item.AreaName,
                    GameTypeId = item.GameTypeId,
                    AreaId = item.AreaId
                });
                // Selects the first area, or null (not the empty string Init uses) when the game
                // has no areas.
                this.CurrentArea = this.DicArea.Count > 0 ? this.DicArea.First().Key : null;
            });
        }
    }
}
