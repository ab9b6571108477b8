/*
 * Returns reception orders as a list of RefereeReceiveInfo, null until assigned.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.TvGreetings {
    public class GetReceptionOrderResp : IMessage {
        public List<RefereeReceiveInfo> RefereeReceiveInfoList { get; set; }
    }
}
