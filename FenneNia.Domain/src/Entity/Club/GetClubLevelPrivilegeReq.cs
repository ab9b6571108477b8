/*
 * Carries the club Level, typed long, whose privileges are requested.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 获取俱乐部每个等级的权限
    /// </summary>
    public class GetClubLevelPrivilegeReq : IMessage
    {
        public long Level { get; set; }
    }
}
