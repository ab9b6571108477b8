using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.AnchorChannel
{
    /// <summary>
    /// 获取主播频道
    /// </summary>
    public class GetAnchorChannelReq : IMessage
    {
    }
}
