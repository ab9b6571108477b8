/*
 * Represents one of the player's matches, pairing their team with the opponent's. It derives
 * display text, color and report-button state from RiseStatus and RaceStatus. Every derived getter
 * checks RiseStatus 1 first, so a direct advance overrides the race status.
 */
using FenneNia.Domain;

namespace FenneNia.Race.Models
{
    public class MyRaceItemModel
    {
        public long RaceId { get; set; }
        public EnumGameType GameId { get; set; }
        public string RaceName { get; set; }
        public long StageId { get; set; }
        public string StageName { get; set; }
        public int RaceStatus { get; set; }
        public int RiseStatus { get; set; }
        public string RaceResule { get; set; }
        public string RaceEndTime { get; set; }

        public long MyTeamId { get; set; }
        public string MyTeamLogo { get; set; }
        public string MyTeamName { get; set; }

        public long EnemyTeamId { get; set; }
        public string EnemyTeamLogo { get; set; }
        public string EnemyTeamName { get; set; }

        public string RaceStatusName
        {
            get
            {
                // Checks run in order: a direct advance counts as ended, then status 3 is ended, 2
                // is in progress, and anything else is not started.
                if (RiseStatus == 1) return "已结束";
                if (RaceStatus == 3)
                    return "已结束";
                if (RaceStatus == 2)
                    return "进行中";
                return "尚未开始";
            }
        }

        public string RaceStatusColor
        {
            get
            {
                // Both ended cases share the first color; every other state uses the second.
                if(RiseStatus == 1) return "#818FA9";
                if(RaceStatus == 3)
                    return "#818FA9";
                return "#ECD37F";
            }
        }

        public string ViewReportName
        {
            get
            {
                // A RiseStatus of 1 labels the match as advanced directly instead of offering a
                // battle report.
                if (RiseStatus == 1) return "直接晋级";
                if (RaceStatus == 3)
                    return "查看战报";
                if (RaceStatus == 2)
                    return "进行中";
                return "尚未开始";
            }
        }

        public bool ViewReportStatus
        {
            get
            {
                // The report can be opened only when the match ended with status 3 and was not a
                // direct advance.
                if (RiseStatus == 1) return false;
                if (RaceStatus == 3)
                    return true;
                return false;
            }
        }

        public bool IsVisibilityReport
        {
            get
            {
                // The report area is shown for a direct advance; otherwise it is shown only for
                // the one game type compared here.
                if (RiseStatus == 1) return true;
                return GameId == EnumGameType.WeGame;
            }
        }
    }
}
