/*
 * Lists one row per tournament round, showing its stage and a prompt, and opens a modal dialog to
 * set that round's time. The constructor fixes the team, round and best-of counts. Init derives
 * each round's stage by repeatedly halving the team count and appends the rows. SetTime hands the
 * shared row collection and the clicked row's Id to the dialog. ValidationData treats any row
 * whose RaceDate still equals the prompt text as having no time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Race.Models;
using FenneNia.Race.Views;

namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 创建赛程显示界面时间处理
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public class CreateRaceTimeViewModel : BindableBase, Interfaces.ICreateRace
    {
        /// <summary>
        /// 提示
        /// </summary>
        private const string TipsString = "点击设置该轮次时间";

        /// <summary>
        /// 赛事时间集合
        /// </summary>
        private ObservableCollection<SetRaceInfoModel> _everyTimeCollection;

        /// <summary>
        /// 轮数
        /// </summary>
        private readonly int _wheelNum;

        /// <summary>
        /// 队伍数
        /// </summary>
        private readonly int _teamCount;

        /// <summary>
        /// BO
        /// </summary>
        private readonly int _boCount;

        /// <summary>
        /// 间隔
        /// </summary>
        private Dictionary<string, string> _dicInterval;

        /// <summary>
        /// 当前间隔
        /// </summary>
        private string _currentInterval;

        /// <summary>
        /// 当前报名结束时间
        /// </summary>
        private DateTime _currrentEndSignupDateTime;

        /// <summary>
        /// 赛事时间
        /// </summary>
        /// <param name="teamCount">队伍数</param>
        /// <param name="wheel">轮数</param>
        /// <param name="boCount">BO</param>
        public CreateRaceTimeViewModel(int teamCount, int wheel, int boCount)
        {
            // The command passes the clicked row to SetTime; the three counts are fixed for the
            // life of the instance.
            this.SetTimeCmd = new RelayCommand<SetRaceInfoModel>(this.SetTime);
            this._wheelNum = wheel;
            this._teamCount = teamCount;
            this._boCount = boCount;
        }

        /// <summary>
        /// 设置赛事时间
        /// </summary>
        public ICommand SetTimeCmd { get; private set; }

        /// <summary>
        /// 赛事时间集合
        /// </summary>
        public ObservableCollection<SetRaceInfoModel> EveryTimeCollection
        {
            get
            {
                // Lazily creates the collection so the view and Init never read null.
                return this._everyTimeCollection ?? (this._everyTimeCollection = new ObservableCollection<SetRaceInfoModel>());
            }
            set
            {
                this._everyTimeCollection = value;
                this.OnPropertyChanged("EveryTimeCollection");
            }
        }

        /// <summary>
        /// 间隔
        /// </summary>
        public Dictionary<string, string> DicInterval
        {
            get
            {
                return this._dicInterval ?? (this._dicInterval = new Dictionary<string, string>());
            }
            set
            {
                this._dicInterval = value;
                this.OnPropertyChanged("DicInterval");
            }
        }

        /// <summary>
        /// 当前间隔
        /// </summary>
        public string CurrentInterval
        {
            get
            {
                return this._currentInterval;
            }
            set
            {
                this._currentInterval = value;
                this.OnPropertyChanged("CurrentInterval");
            }
        }

        /// <summary>
        /// 当前报名结束时间
        /// </summary>
        public DateTime CurrrentEndSignupDateTime
        {
            get
            {
                return this._currrentEndSignupDateTime;
            }
            set
            {
                this._currrentEndSignupDateTime = value;
                this.OnPropertyChanged("CurrrentEndSignupDateTime");
            }
        }

        #region 实现“ICreateRace”接口

        /// <summary>
        /// 校验合法性
        /// </summary>
        /// <returns></returns>
        public string ValidationData()
        {
            var msg = string.Empty;
            foreach (var item in this.EveryTimeCollection)
            {
                // A row counts as unset while its RaceDate is the prompt text or was cleared. The
                // loop stops at the first such row, and an empty collection passes.
                if (string.IsNullOrEmpty(item.RaceDate) || item.RaceDate == TipsString)
                {
                    msg = "任何一轮时间不能为空";
                    break;
                }
            }

            return msg;
        }

        /// <summary>
        /// 初始化源数据
        /// </summary>
        public void Init()
        {
            var t = false;
            if (this.DicInterval.Count > 0)
            {
                // Takes the first interval key when there is one; otherwise CurrentInterval keeps
                // whatever value it had.
                this.CurrentInterval = this.DicInterval.First().Key;
            }

            // Non-positive team or round counts leave the collection empty, and ValidationData
            // then returns an empty string.
            if (this._teamCount <= 0 || this._wheelNum <= 0) return;

            // For example, 16 teams over 4 rounds gives 8, 4, 2, 1, shown as stages 1/8, 1/4, 1/2,
            // 1/1.
            var result = this.GetPhaseNumbers(this._teamCount, this._wheelNum);

            // The bound collection is changed on the UI thread. Rows are appended to whatever is
            // already there, so a second Init without ReleaseViewModel between them adds each
            // round again.
            Application.Current.Dispatcher.Invoke(() =>
            {
                for (var i = 1; i <= this._wheelNum; i++)
                {
                    // Only the first round's IsUse is true.
                    t = i == 1;
                    this.EveryTimeCollection.Add(new SetRaceInfoModel
                    {
                        Id = i,
                        DisplayName = "第" + i + "轮比赛时间：",
                        Phase = "1/" + result[i - 1],
                        RaceDate = TipsString,
                        IsUse = t
                    });
                }
            });
        }

        /// <summary>
        /// 释放数据
        /// </summary>
        public void ReleaseViewModel()
        {
            this.CurrentInterval = string.Empty;
            // Clears in place, raising the collection's own reset notification rather than a
            // property change.
            this.EveryTimeCollection.Clear();
        }

        #endregion 实现“ICreateRace”接口

        /// <summary>
        /// 获取每轮的按时阶段
        /// </summary>
        /// <param name="teamCount">队伍数量</param>
        /// <param name="wheel">轮次</param>
        /// <returns></returns>
        private int[] GetPhaseNumbers(int teamCount, int wheel)
        {
            var numbers = new int[wheel];
            for (var i = 0; i < numbers.Length; i++)
            {
                if (i == 0)
                {
                    numbers[i] = teamCount / 2;
                    continue;
                }
                // Integer division truncates, so 10 teams over 4 rounds gives 5, 2, 1, 0, and the
                // last round's stage reads 1/0.
                numbers[i] = numbers[i - 1] / 2;
            }
            return numbers;
        }

        /// <summary>
        /// 设置赛事时间
        /// </summary>
        /// <param name="obj">每轮的基础信息</param>
        private void SetTime(SetRaceInfoModel obj)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // DateTime.MinValue if CurrrentEndSignupDateTime was never assigned.
                var setTime = this.CurrrentEndSignupDateTime;
                var setRaceInfoView = new SetRaceInfoView(this.EveryTimeCollection, obj.Id, setTime, this._boCount);
                // ShowDialog blocks until the dialog closes. The dialog gets the live collection,
                // not a copy, and finds the row by its Id.
                setRaceInfoView.ShowDialog();
            });
        }
    }
}
