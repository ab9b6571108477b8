/*
 * Badge reply holding a URL prefix, a list of badge names, and the CreateLevel and CreateGold
 * values as strings.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetBadgeResp : IMessage
    {
        public string BadgeUrlPrefix { get; set; }
        public string CreateLevel { get; set; }
        public string CreateGold { get; set; }
        public List<string> BadgeName { get; set; }
    }
}
