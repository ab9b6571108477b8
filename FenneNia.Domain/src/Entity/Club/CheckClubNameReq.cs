/*
 * Request body carrying a club name for the server to check.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 检测xx的数据结构
    /// </summary>
    public class CheckClubNameReq : IMessage
    {
        public string ClubName { get; set; }
    }
}
