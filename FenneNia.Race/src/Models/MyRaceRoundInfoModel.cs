/*
 * Holds one round of a stage as shown in the stage view and is filled once by
 * MyRaceStageViewModel. Result texts and colors are not stored but are derived from MyTeamIsWin on
 * each read, so the two sides always show opposite outcomes. The class raises no change
 * notifications.
 */
using System.Collections.Generic;

namespace FenneNia.Race.Models
{
    public class MyRaceRoundInfoModel
    {
        /// <summary>
        /// Colors for the round list, separate from the details view's; the winner color goes to
        /// whichever side won.
        /// </summary>
        private const string WinnerColor = "#F4CF26";
        private const string LoserColor = "#C4C4C4";

        /// <summary>
        /// 轮次索引
        /// </summary>
        public int RoundIndex { get; set; }

        /// <summary>
        /// 轮次Id
        /// </summary>
        public long RoundId { get; set; }

        /// <summary>
        /// 比赛日期
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// 我的队伍比赛结果（胜 or 负）
        /// </summary>
        public bool MyTeamIsWin { get; set; }

        /// <summary>
        /// 我的队伍人头统计
        /// </summary>
        public int MyTeamKilled { get; set; }

        /// <summary>
        /// 我的队伍比赛结果
        /// </summary>
        public string MyTeamResult
        {
            // Returns the win text when MyTeamIsWin is true; EnemyTeamResult returns the opposite
            // text.
            get
            {
                if (MyTeamIsWin)
                {
                    return "获胜";
                }
                return "败北";
            }
        }

        /// <summary>
        /// 我的队伍比赛结果颜色
        /// </summary>
        public string MyTeamColor
        {
            get
            {
                if (!MyTeamIsWin)
                {
                    return LoserColor;
                }
                return WinnerColor;
            }
        }

        /// <summary>
        /// 敌方队伍人头统计
        /// </summary>
        public int EnemyTeamKilled { get; set; }

        /// <summary>
        /// 敌方队伍比赛结果
        /// </summary>
        public string EnemyTeamResult
        {
            get
            {
                if (MyTeamIsWin)
                {
                    return "败北";
                }
                return "获胜";
            }
        }

        /// <summary>
        /// 敌方队伍比赛结果颜色
        /// </summary>
        public string EnemyTeamColor
        {
            // A loss for the own team gives the enemy the winner color, the mirror of MyTeamColor.
            get
            {
                if (!MyTeamIsWin)
                {
                    return WinnerColor;
                }
                return LoserColor;
            }
        }

        /// <summary>
        /// 比赛耗时
        /// </summary>
        public string ProcessTime { get; set; }
        
        /// <summary>
        /// 我的队伍玩家信息列表
        /// </summary>
        public List<MyRaceRoundTeamInfo> MyTeamInfoList { get; set; } 

        /// <summary>
        /// 敌方队伍玩家信息列表
        /// </summary>
        public List<MyRaceRoundTeamInfo> EnemyTeamInfoList { get; set; }
    }
}
