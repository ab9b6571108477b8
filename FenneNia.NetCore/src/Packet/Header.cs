/*
 * Fixed 18-byte packet header and its conversion to and from bytes; request and response headers
 * share this layout and differ only by type.
 */
using System;

namespace FenneNia.NetCore.Packet
{
    /// <summary>
    /// 包头校验位
    /// </summary>
    public enum ReqStatus : byte
    {
        PacketCheckByte = 0x1F
    }

    /// <summary>
    /// 包头（18字节，小端）：
    /// 0 校验位 | 1 标志 | 2 命令号(i16) | 4 请求号(i32，0为推送) | 8 用户Id(i64) | 16 状态码(i16)
    /// </summary>
    public class Header
    {
        public const int Length = 18;

        public byte Checkbit { get; set; }

        public byte Flags { get; set; }

        public short CommandId { get; set; }

        public int RequestId { get; set; }

        public long Uid { get; set; }

        public int Code { get; set; }

        public byte[] Serialize()
        {
            var bytes = new byte[Length];
            // Example: CommandId 5 and RequestId 7 give 05 00 at bytes 2–3 and 07 00 00 00 at
            // bytes 4–7 on a little-endian machine, since BitConverter uses the machine's byte
            // order.
            bytes[0] = Checkbit;
            bytes[1] = Flags;
            BitConverter.GetBytes(CommandId).CopyTo(bytes, 2);
            BitConverter.GetBytes(RequestId).CopyTo(bytes, 4);
            BitConverter.GetBytes(Uid).CopyTo(bytes, 8);
            // Only the low 16 bits of Code fit the two-byte field; 200 is written as C8 00.
            BitConverter.GetBytes((short)Code).CopyTo(bytes, 16);
            return bytes;
        }

        /// <summary>
        /// Reads bytes 0–17 only; the array must hold at least 18 bytes or an exception is thrown.
        /// </summary>
        public void Deserialize(ref byte[] header)
        {
            Checkbit = header[0];
            Flags = header[1];
            CommandId = BitConverter.ToInt16(header, 2);
            RequestId = BitConverter.ToInt32(header, 4);
            Uid = BitConverter.ToInt64(header, 8);
            Code = BitConverter.ToInt16(header, 16);
        }
    }

    /// <summary>
    /// 请求包头
    /// </summary>
    public class ReqHeader : Header
    {
    }

    /// <summary>
    /// 应答包头
    /// </summary>
    public class RespHeader : Header
    {
    }
}
