/*
 * Club application list reply: a count held as a string, plus one ClubApplyInfo per application.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetApplyListResp : IMessage
    {
        public string CountApplyNumber { get; set; }
        public List<ClubApplyInfo> ApplyInfos { get; set; }

    }
}
