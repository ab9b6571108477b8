/*
 * Requests the sign-in page by login type, and returns the sign status, week and month values, and
 * the list of weekly reward entries.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.Sign.Models;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Sign {
    public class GetSignPageReq : SignMessageReqBase {
        public int LoginType { get; set; }
    }
    public class GetSignPageResp : IMessage {
        public bool SignStatus { get; set; }

        public int SignWeek { get; set; }

        public int SignMonth { get; set; }

        public List<SignWeekRewardInfo> SignWeekRewardInfos { get; set; }
    }
}
