/*
 * Carries the race fields shared by WholeRaceModel and RaceManageModel. Although it derives from
 * BindableBase, its auto-properties raise no change notification, so the subclasses add notifying
 * or computed wrappers on top.
 */
using System;
using FenneNia.Domain;
using FenneNia.Infrastructure.MVVM;
using FenneNia.Race.Common;

namespace FenneNia.Race.Models
{
    public class RaceInfoModel:BindableBase
    {
        public long RaceId { get; set; }
        public EnumGameType EnumGameId { get; set; }
        public int AreaId { get; set; }
        public string AreaName { get; set; }
        public long CreateRaceUserId { get; set; }
        public string CreateRaceUserName { get; set; }
        public int RaceModel { get; set; }
        public string RaceName { get; set; }
        public string RacePwd { get; set; }
        /// <summary>
        /// WholeRaceModel.IsShowLock treats only the exact text "yes" as password-protected.
        /// </summary>
        public string IsRacePwd { get; set; }
        public int WealthNumberType { get; set; }
        public double WealthNumber { get; set; }
        public string RaceLogo { get; set; }
        public string SmailImage { get; set; }
        public string LargeImage { get; set; }
        public string Description { get; set; }
        public string Rule { get; set; }
        public int IsHot { get; set; }
        /// <summary>
        /// WholeRaceModel reads 1 as not started, 2 as in progress and any other value as ended.
        /// </summary>
        public int RaceStatus { get; set; }
        public DateTime RaceBeginTime { get; set; }
        public DateTime RaceEndTime { get; set; }
        public DateTime EnrollBeginTime { get; set; }
        public DateTime EnrollEndTime { get; set; }
        public string EnrollType { get; set; }
        /// <summary>
        /// A value of 1 means enrollment is open; WholeRaceModel.IsEnabled and its status image
        /// rely on this.
        /// </summary>
        public int EnrollStatus { get; set; }
        /// <summary>
        /// Setting this directly raises no notification; WholeRaceModel.RaceEnrollCount wraps it
        /// with one.
        /// </summary>
        public int EnrollCount { get; set; }
        public string EnrollTeamCount { get; set; }
        public int BoCount { get; set; }
        public int RaceMinCount { get; set; }
        public int RaceMaxCount { get; set; }
        public int IsValid { get; set; }
        public string CreateTime { get; set; }
        public string UpdateTime { get; set; }
        public string RaceType { get; set; }
        public string AgainstMatch { get; set; }
    }
}
