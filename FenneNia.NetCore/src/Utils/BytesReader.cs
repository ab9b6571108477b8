/*
 * Copies byte ranges out of an array without altering it, including a length-prefixed block read
 * from the start of the array.
 */
using System;

namespace FenneNia.NetCore.Utils
{
    public static class BytesReader
    {
        /// <summary>
        /// 复制 bytes[offset, offset+count)，不改变 bytes
        /// </summary>
        public static byte[] ReadBuffer(ref byte[] bytes, int offset, int count)
        {
            var result = new byte[count];
            Array.Copy(bytes, offset, result, 0, count);
            return result;
        }

        /// <summary>
        /// 读取长度字段（前 lengthSize 个字节的 int32）及其后所指长度的内容，返回二者的副本
        /// </summary>
        public static byte[] ReadBuffer(ref byte[] bytes, int lengthSize)
        {
            // The length is always read as an int32 at offset 0, whatever lengthSize is; with
            // lengthSize 4 and a length of 10, 14 bytes are returned.
            int length = BitConverter.ToInt32(bytes, 0);
            return ReadBuffer(ref bytes, 0, lengthSize + length);
        }
    }
}
