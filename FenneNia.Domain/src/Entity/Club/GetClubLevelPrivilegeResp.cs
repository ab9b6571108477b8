/*
 * Privileges are grouped in a dictionary keyed by int, and each key holds a list of
 * ClubLevelPrivilege rows.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    /// 获取俱乐部每个等级的权限
    /// </summary>
    public class GetClubLevelPrivilegeResp : IMessage
    {
        public Dictionary<int,List<ClubLevelPrivilege>> ListMap { get; set; }
    }
}
