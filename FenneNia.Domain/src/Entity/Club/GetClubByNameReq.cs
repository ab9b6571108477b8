/*
 * Club search request by name, where Sort chooses the order of the results.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubByNameReq : IMessage
    {
        public string ClubName { get; set; }
        /// <summary>
        /// 排序 1成立日期 2火热指数
        /// </summary>
        public string Sort { get; set; }
    }
}
