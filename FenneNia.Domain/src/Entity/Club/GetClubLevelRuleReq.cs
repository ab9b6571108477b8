using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    ///  获俱乐部等级规则图标
    /// </summary>
    public class GetClubLevelRuleReq : IMessage
    {
    }
}
