/*
 * One entry of the weekly sign-in reward list in GetSignPageResp: reward amounts, item and gift
 * strings, an image, a name and the DaySign flag.
 */
namespace FenneNia.Domain.Entity.Sign.Models {
    public class SignWeekRewardInfo {
        public long Wid { get; set; }
        public int Gold { get; set; }

        public int Diamond { get; set; }

        public int Experience { get; set; }

        public string Item { get; set; }

        public string Gift { get; set; }

        public string Rewardpic { get; set; }

        public bool DaySign { get; set; }
        public string RewardName { get; set; }
    }
}
