namespace FenneNia.NetCore.Packet
{
    /// <summary>
    /// 消息体标记接口：每个请求和应答的消息体都实现它
    /// </summary>
    public interface IMessage
    {
    }
}
