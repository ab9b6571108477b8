/*
 * A region entry as listed in GetRegionListArgsResp: record Id, RegionId, area name and server
 * name, plus a bool Status flag.
 */
namespace FenneNia.Domain.Entity.MessageModels
{
    public class LolAreaInfo
    {
        public long Id { get; set; }

        public int RegionId { get; set; }

        public string AreaName { get; set; }

        public string ServerName { get; set; }

        /// <summary>
        /// 默认战网 true 为默认
        /// </summary>
        public bool Status { get; set; }
    }
}
