/*
 * Announces a formed match: MatchId, integer Type and the red and blue sides' UserBasicInfo lists.
 * Nothing here initializes the lists, so either may be null.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.MessageResp
{
    public class MatchSuccessResp : IMessage
    {
        public string MatchId { get; set; }

        public int Type { get; set; }

        public List<UserBasicInfo> RedSideUsers { get; set; }

        public List<UserBasicInfo> BlueSideUsers { get; set; }
    }
}
