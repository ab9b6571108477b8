/*
 * Reply carrying the region list as LolAreaInfo entries. The constructor starts the public list
 * empty rather than null, so callers can add to it or loop over it at once.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.MessageModels;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity
{
    public class GetRegionListArgsResp : IMessage
    {

        public List<LolAreaInfo> RegionList;

        public GetRegionListArgsResp()
        {
            this.RegionList = new List<LolAreaInfo>();
        }
    }
}
