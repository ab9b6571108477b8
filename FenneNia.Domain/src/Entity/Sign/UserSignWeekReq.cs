/*
 * Weekly sign-in request carrying a channel. UserSignWeekResp, though a response, also derives
 * from SignMessageReqBase and reports month status, the month value and a month reward.
 */
using FenneNia.Domain.Entity.Sign.Models;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Sign {
    public class UserSignWeekReq : SignMessageReqBase {
        public int Channel { get; set; }
    }

    public class UserSignWeekResp : SignMessageReqBase {
        public bool MonthStatus { get; set; }

        public int SignMonth { get; set; }

        public SignMonthRewardInfo SignMonthRewardInfo { get; set; }
    }
}
