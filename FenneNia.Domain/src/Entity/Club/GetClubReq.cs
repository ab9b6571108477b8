/*
 * Carries the Uid of the user whose club is requested.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 获取俱乐部的数据结构
    /// </summary>
    public class GetClubReq : IMessage
    {
        public long Uid { get; set; }
    }
}
