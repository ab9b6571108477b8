/*
 * Holds one history order already turned into display strings. HistoryOrdersViewModel fills it and
 * filters on GameAear, MatchType and Deposit, and the three helpers map numeric server codes to
 * Chinese labels.
 */
namespace FenneNia.TvGreetings.Models
{
    public class OrderModel
    {
        public string GameAear { get; set; }

        public string TeamType { get; set; }

        public string MatchType { get; set; }

        public int Deposit { get; set; }

        public string Commission { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public string CurrStatus { get; set; }

        /// <summary>
        /// Any id outside the listed cases, including 0 or negative values, yields the "----"
        /// placeholder, as do the other two helpers.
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
        /// Status codes start at 0 for in progress and 1 for ended, unlike the other two maps,
        /// which start at 1.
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
