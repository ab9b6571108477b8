/*
 * Holds module-wide state in static properties, so every view and view model reads the same values
 * until something reassigns them.
 */
using FenneNia.Domain.Models;
using FenneNia.Race.Models;
using FenneNia.Race.ViewModels;

namespace FenneNia.Race.Common
{
    public static class RaceData
    {
        /// <summary>
        /// Assigned by Module.RegisteSysView when the module view is built.
        /// </summary>
        public static PlayerModel Player { get; set; }
        public static bool CheckRacePwd { get; set; }
        public static long RoundId { get; set; }
        public static string HomeViewName { get; set; }
        public static long RaceId { get; set; }
        public static MyRaceItemModel SelectMyRaceStageModel { get; set; } 
    }
}
