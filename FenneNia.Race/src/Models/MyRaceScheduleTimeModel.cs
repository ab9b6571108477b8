/*
 * Holds one match time as preformatted text for a schedule display.
 */
namespace FenneNia.Race.Models
{
    public class MyRaceScheduleTimeModel
    {
        /// <summary>
        /// 比赛时间
        /// </summary>
        public string RaceTime { get; set; }
    }
}
