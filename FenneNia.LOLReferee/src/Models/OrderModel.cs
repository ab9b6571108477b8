/*
 * Display row for one referee order. It holds preformatted strings plus the integer Deposit. Three
 * helpers turn numeric codes into labels, and any unknown code gives "----". The helpers use no
 * instance state.
 */
namespace FenneNia.LOLReferee.Models
{
    public class OrderModel
    {
        //例如 比测勾选里面只有双排和5V5，则gameArea显示参与比赛大区，有"华东-电信、华北-网通、华北-电信"，则订单里记录为"华东-电信、华北-网通、华北-电信"
        public string GameAear { get; set; }

        public string TeamType { get; set; }

        public string MatchType { get; set; }

        //订单预扣除的保证金
        public int Deposit { get; set; }

        public string Commission { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public string CurrStatus { get; set; }

        /// <summary>
        /// Maps 1 to individual and 2 to team. Any other id, including 0, gives "----".
        /// </summary>
        public string GetTeamTypeFromId(int id)
        {
            switch (id)
            {
                case 1:
                    return "个人";
                case 2:
                    return "战队";
                default:
                    return "----";
            }
        }

        /// <summary>
        /// Maps 1 to 3 to the three arena tiers in rising order. For example, 4 gives "----".
        /// </summary>
        public string GetMatchTypeFromId(int id)
        {
            switch (id)
            {
                case 1:
                    return "新手竞技场";
                case 2:
                    return "高级竞技场";
                case 3:
                    return "大师竞技场";
                default:
                    return "----";
            }
        }

        /// <summary>
        /// Unlike the other helpers, 0 is a valid code here: 0 is in progress, 1 is ended, and
        /// anything else is "----".
        /// </summary>
        public string GetStatusFromId(int id)
        {
            switch (id)
            {
                case 0:
                    return "进行中";
                case 1:
                    return "已结束";
                default:
                    return "----";
            }
        }
    }
}
