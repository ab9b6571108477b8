/*
 * Extends race info with flags for the manage view and an enrollment period string.
 */
using FenneNia.Race.Common;

namespace FenneNia.Race.Models
{
    public class RaceManageModel:RaceInfoModel
    {
        /// <summary>
        /// 赛事时间
        /// </summary>
        public string RacePeriod
        {
            // Built from the enrollment begin and end dates as zero-padded MM.dd-MM.dd with no
            // year, so a month of 3 becomes "03".
            get
            {
                _raceTime = string.Format("{0}.{1}-{2}.{3}",
                                          EnrollBeginTime.Month.ToString("00"),
                                          EnrollBeginTime.Day.ToString("00"),
                                          EnrollEndTime.Month.ToString("00"),
                                          EnrollEndTime.Day.ToString("00"));
                return _raceTime;
            }
        }
        /// <summary>
        /// Holds only the last formatted result; the getter rebuilds it on every read.
        /// </summary>
        private string _raceTime;

        /// <summary>
        /// 是否显示创建按钮
        /// </summary>
        public bool IsCreate { get; set; }
        
        /// <summary>
        /// 是否显示编辑时间及裁团
        /// </summary>
        public bool IsEdit { get; set; }

        public byte ContestType { get; set; }
    }
}
