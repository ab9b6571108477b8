/*
 * Leaves a club, identifying the member record by MemberId.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 退出俱乐部
    /// </summary>
    public class QuitClubReq : IMessage
    {
        public long MemberId   { get; set; }
    }
}
