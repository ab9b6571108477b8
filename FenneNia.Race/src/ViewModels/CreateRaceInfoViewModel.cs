/*
 * Holds the form state for creating a tournament: its name, a digit-only password and the selected
 * keys for game, team size, fee type, prize and type, each chosen from a dictionary. Init and
 * ReleaseViewModel select the first key of every dictionary. The game is assigned near the end
 * because its setter broadcasts the game id, swaps the team-size options for one of the
 * constructor's dictionaries and reselects the team size. ValidationData returns the first failure
 * message, or an empty string when all checks pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FenneNia.Domain;
using FenneNia.Domain.Entity.Race;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Race.Common;
using FenneNia.Race.Interfaces;

namespace FenneNia.Race.ViewModels
{
    public class CreateRaceInfoViewModel : BindableBase, ICreateRace
    {
        #region Fields
        private string _raceName;
        private string _racePassword;
        private Dictionary<string, string> _dicRaceBonus;
        private Dictionary<string, string> _dicRaceType;
        private Dictionary<string, string> _dicTeamNumber;
        private Dictionary<string, BaseGameInfo> _dicRaceProject;
        private Dictionary<string, string> _dicRaceFeeType;
        private Dictionary<string, string> _dicEnrollTeam1;
        private Dictionary<string, string> _dicEnrollTeam2;
        private string _currentRaceBonus;
        private string _currentRaceType;
        private string _currentTeamNum;
        private string _currentRaceProject;
        private string _currentRaceFeeType;
        #endregion

        #region Construction
        /// <summary>
        /// The dictionaries are stored by reference, not copied, so ReleaseViewModel's Clear calls
        /// also empty the caller's instances; a null argument becomes an empty dictionary on first
        /// read.
        /// </summary>
        public CreateRaceInfoViewModel(Dictionary<string, string> enrollTeam1, Dictionary<string, string> enrollTeam2)
        {
            DicEnrollTeam1 = enrollTeam1;
            DicEnrollTeam2 = enrollTeam2;
        }
        #endregion

        #region Properties
        public string RaceName
        {
            get { return _raceName; }
            set
            {
                _raceName = value;
                OnPropertyChanged("RaceName");
            }
        }

        public string CurrentTeamNum
        {
            get { return _currentTeamNum; }
            set
            {
                _currentTeamNum = value;
                OnPropertyChanged("CurrentTeamNum");
            }
        }

        public Dictionary<string, string> DicRaceBonus
        {
            // This lazy getter, like the ones below, means these dictionaries are never read as
            // null, so the Count and First calls elsewhere need no null checks.
            get { return _dicRaceBonus ?? (_dicRaceBonus = new Dictionary<string, string>()); }
            set
            {
                _dicRaceBonus = value;
                OnPropertyChanged("DicRaceBonus");
            }
        }

        public Dictionary<string, string> DicRaceType
        {
            get { return _dicRaceType ?? (_dicRaceType = new Dictionary<string, string>()); }
            set
            {
                _dicRaceType = value;
                OnPropertyChanged("DicRaceType");
            }
        }

        public Dictionary<string, string> DicTeamNumber
        {
            get { return _dicTeamNumber ?? (_dicTeamNumber = new Dictionary<string, string>()); }
            set
            {
                _dicTeamNumber = value;
                OnPropertyChanged("DicTeamNumber");
            }
        }

        public Dictionary<string, BaseGameInfo> DicRaceProject
        {
            get { return _dicRaceProject ?? (_dicRaceProject = new Dictionary<string, BaseGameInfo>()); }
            set
            {
                _dicRaceProject = value;
                OnPropertyChanged("DicRaceProject");
            }
        }

        public string RacePassword
        {
            get { return _racePassword; }
            set
            {
                // A value with any non-digit character is dropped silently: the field keeps its
                // previous value and no change is raised. For example "0042" is stored and "12a"
                // is not.
                if (IsRightFormat(value))
                {
                    _racePassword = value;
                    OnPropertyChanged("RacePassword");
                }
            }
        }

        public string CurrentRaceBonus
        {
            get { return _currentRaceBonus; }
            set
            {
                _currentRaceBonus = value;
                OnPropertyChanged("CurrentRaceBonus");
            }
        }

        public string CurrentRaceType
        {
            get { return _currentRaceType; }
            set
            {
                _currentRaceType = value;
                OnPropertyChanged("CurrentRaceType");
            }
        }

        /// <summary>
        /// The game id message is sent before _currentRaceProject is updated, so a receiver that
        /// reads this property during delivery still sees the old value.
        /// </summary>
        public string CurrentRaceProject
        {
            get { return _currentRaceProject; }
            set
            {
                // 推送当前游戏Id
                Messenger.Default.Send<string>(value, "PushGameIdMessage");

                // Only "1" and "2" swap the team-size options, sharing the enroll dictionary by
                // reference; any other value, including an empty string, leaves DicTeamNumber
                // unchanged.
                switch (value)
                {
                    case "1":
                        {
                            DicTeamNumber = DicEnrollTeam1;
                            break;
                        }
                    case "2":
                        {
                            DicTeamNumber = DicEnrollTeam2;
                            break;
                        }
                }

                // Every game assignment resets the team size to the first key of the current
                // options; empty options give an empty string, which ValidationData rejects.
                CurrentTeamNum = DicTeamNumber.Count == 0
                        ? string.Empty
                        : DicTeamNumber.First().Key;

                _currentRaceProject = value;
                OnPropertyChanged("CurrentRaceProject");
            }
        }

        public Dictionary<string, string> DicRaceFeeType
        {
            get { return _dicRaceFeeType ?? (_dicRaceFeeType = new Dictionary<string, string>()); }
            set
            {
                _dicRaceFeeType = value;
                OnPropertyChanged("DicRaceFeeType");
            }
        }

        public string CurrentRaceFeeType
        {
            get { return _currentRaceFeeType; }
            set
            {
            	// For a player of type Player the passed value is ignored: key "1" is removed from
            	// the shared options and the first remaining key is chosen. With keys "1", "2" and
            	// "3", any assignment yields "2"; with only "1", the options become empty and the
            	// selection an empty string.
            	if (RaceData.Player.Type == EnumPlayerType.Player)
                {
                    DicRaceFeeType.Remove("1");
                    _currentRaceFeeType = DicRaceFeeType.Count == 0
                            ? string.Empty
                            : DicRaceFeeType.First().Key;
                }
                else
                {
                    _currentRaceFeeType = value;
                }
                
                
                OnPropertyChanged("CurrentRaceFeeType");
            }
        }

        public Dictionary<string, string> DicEnrollTeam1
        {
            get { return _dicEnrollTeam1 ?? (_dicEnrollTeam1 = new Dictionary<string, string>()); }
            set
            {
                _dicEnrollTeam1 = value;
                OnPropertyChanged("DicEnrollTeam1");
            }
        }

        public Dictionary<string, string> DicEnrollTeam2
        {
            get { return _dicEnrollTeam2 ?? (_dicEnrollTeam2 = new Dictionary<string, string>()); }
            set
            {
                _dicEnrollTeam2 = value;
                OnPropertyChanged("DicEnrollTeam2");
            }
        }
        #endregion

        #region ICreateRace Members

        public void Init()
        {
            RaceName = string.Empty;
            RacePassword = string.Empty;
            // This team size is overwritten when CurrentRaceProject is assigned below.
            CurrentTeamNum = DicTeamNumber.Count == 0
                        ? string.Empty
                        : DicTeamNumber.First().Key;

            CurrentRaceFeeType = DicRaceFeeType.Count == 0
                    ? string.Empty
                    : DicRaceFeeType.First().Key;

            CurrentRaceBonus = DicRaceBonus.Count == 0
                ? string.Empty
                : DicRaceBonus.First().Key;

            CurrentRaceProject = DicRaceProject.Count == 0
                ? string.Empty
                : DicRaceProject.First().Key;

            CurrentRaceType = DicRaceType.Count == 0
                    ? string.Empty
                    : DicRaceType.First().Key;
        }

        public string ValidationData()
        {
            // Checks run in this order and stop at the first failure.
            if (string.IsNullOrEmpty(RaceName))
                return "赛事名称不能为空！";

            // Any key in the result of Find counts as a match in the name.
            if (FilterBadWord.Intiance.Find(RaceName).Keys.Count > 0)
            {
                return "赛事名称有敏感词，请重新输入！";
            }

            // A null or empty password passes, so the password is optional; a given one needs six
            // digits or more, the rule the sign-up password check applies.
            if (!IsRightFormat(RacePassword))
                return "赛事密码只能为数字！";

            if (!string.IsNullOrEmpty(RacePassword) && RacePassword.Length < 6)
                return "赛事密码不足6位，请重新输入！";

            // Prize, game and type are not checked.
            if (string.IsNullOrEmpty(CurrentTeamNum))
                return "当前队伍数量不能为空！";

            if (string.IsNullOrEmpty(CurrentRaceFeeType))
                return "当前费用类型不能为空！";

            return string.Empty;
        }

        public void ReleaseViewModel()
        {
            // Selections are reset while the dictionaries still hold entries, so they land on the
            // first keys; the clears below leave these selections in place.
            RaceName = string.Empty;
            RacePassword = string.Empty;
            CurrentTeamNum = DicTeamNumber.Count == 0 ? string.Empty : DicTeamNumber.First().Key;
            CurrentRaceFeeType = DicRaceFeeType.Count == 0 ? string.Empty : DicRaceFeeType.First().Key;
            CurrentRaceBonus = DicRaceBonus.Count == 0 ? string.Empty : DicRaceBonus.First().Key;
            CurrentRaceProject = DicRaceProject.Count == 0 ? string.Empty : DicRaceProject.First().Key;
            CurrentRaceType = DicRaceType.Count == 0 ? string.Empty : DicRaceType.First().Key;

            // After a game change, DicTeamNumber may be the same instance as an enroll dictionary,
            // so these clears reach it too. DicRaceProject is not cleared.
            DicEnrollTeam1.Clear();
            DicEnrollTeam2.Clear();
            DicRaceBonus.Clear();
            DicRaceType.Clear();
            DicTeamNumber.Clear();
            DicRaceFeeType.Clear();
        }
        #endregion

        #region Private Method Define
        private bool IsRightFormat(string strContent)
        {
            // The pattern allows zero digits, and the null check comes before the regex call, so
            // both null and empty count as valid; for example, "123" passes and "1 2" does not.
            if (!string.IsNullOrEmpty(strContent) && !Regex.IsMatch(strContent, "^[0-9]*$"))
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
