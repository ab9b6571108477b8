/*
 * Monthly sign-in request with a channel and an MId of the same long type as
 * SignMonthRewardInfo.Mid.
 */
namespace FenneNia.Domain.Entity.Sign {
    public class UserSignMonthReq : SignMessageReqBase {
        public int Channel { get; set; }

        public long MId { get; set; }
    }
}
