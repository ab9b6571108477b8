/*
 * Response status constants: success is 200 in all three groups, 401 and 404 are errors, and 403
 * is RaceGoldNotEnough.
 */
namespace FenneNia.NetCore.Packet
{
    /// <summary>
    /// 应答状态码
    /// </summary>
    public static class ErrorCode
    {
        public const int SUCCESS = 200;
        public const int Ok = 200;
        public const int Unauthorized = 401;
        public const int NotFound = 404;
    }

    public enum RpcErrorCode
    {
        Success = 200
    }

    public static class ResponseCode
    {
        public const int Success = 200;
        public const int RaceGoldNotEnough = 403;
    }
}
