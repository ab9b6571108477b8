/*
 * Buddy list reply holding BuddyInfo entries. The constructor starts the public list empty rather
 * than null.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class GetBuddyListResp : IMessage
    {
        public List<BuddyInfo> BuddyInfos;

        public GetBuddyListResp()
        {
            this.BuddyInfos = new List<BuddyInfo>();
        }
    }
}
