/*
 * Builds request packets and parses response packets laid out as an int32 header-length prefix,
 * the header, then a UTF-8 JSON body handled by Newtonsoft.Json.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace FenneNia.NetCore.Packet
{
    /// <summary>
    /// 请求数据包：int32 包头长度(18) | 包头 | 消息体(UTF-8 JSON，空消息体为空)
    /// </summary>
    public class RpcRequest<T> where T : IMessage
    {
        public ReqHeader Header { get; set; }

        public T Body { get; set; }

        public byte[] Serialize()
        {
            // A null body adds no bytes: a body serialising to {} gives 4 + 18 + 2 = 24 bytes, and
            // no body gives 22.
            var json = Body == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Body));
            var bytes = new byte[4 + NetCore.Packet.Header.Length + json.Length];
            BitConverter.GetBytes(NetCore.Packet.Header.Length).CopyTo(bytes, 0);
            (Header ?? new ReqHeader()).Serialize().CopyTo(bytes, 4);
            json.CopyTo(bytes, 4 + NetCore.Packet.Header.Length);
            return bytes;
        }
    }

    /// <summary>
    /// 应答数据包，格式同请求
    /// </summary>
    public class RpcRespone<T> where T : IMessage
    {
        public RespHeader Header { get; set; }

        public T Body { get; set; }

        /// <summary>
        /// 解析整个数据包；消息体为空或无法解析时Body为null
        /// </summary>
        public void Deserialize(ref byte[] bytes)
        {
            var header = new byte[NetCore.Packet.Header.Length];
            // The prefix at bytes 0–3 is not read; the header is always taken from bytes 4–21, so
            // input shorter than 22 bytes makes Array.Copy throw.
            Array.Copy(bytes, 4, header, 0, header.Length);
            Header = new RespHeader();
            Header.Deserialize(ref header);

            int start = 4 + NetCore.Packet.Header.Length;
            // Reset first, so a reused instance never keeps an earlier body.
            Body = default(T);
            if (bytes.Length <= start)
                return;
            try
            {
                // Malformed JSON is caught and leaves Body at its default; other exception types
                // still propagate.
                Body = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes, start, bytes.Length - start));
            }
            catch (JsonException)
            {
            }
        }
    }
}
