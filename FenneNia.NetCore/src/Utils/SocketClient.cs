/*
 * Holds the one TcpSocketClient instance, created when the class is first used.
 */
namespace FenneNia.NetCore.Utils
{
    /// <summary>
    /// 客户端唯一的服务器连接
    /// </summary>
    public static class SocketClient
    {
        public static TcpSocketClient Tcp { get; } = new TcpSocketClient();
    }
}
