using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Club
{
    /// <summary>
    ///  获取俱乐部ICON
    /// </summary>
    public class GetBadgeReq : IMessage
    {
    }
}
