/*
 * Extension helpers used across the client. They convert between SecureString and plain strings,
 * measure display width with non-ASCII characters counted double, and sort an ObservableCollection
 * in place with Move calls, so bound views see moves instead of a reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// SecureString 转明文；null 为空串
        /// </summary>
        public static string ToPlainString(this SecureString secure)
        {
            if (secure == null)
            {
                return string.Empty;
            }

            IntPtr ptr = IntPtr.Zero;
            try
            {
                // The unmanaged copy is zeroed and freed in finally even when the conversion
                // throws.
                ptr = Marshal.SecureStringToGlobalAllocUnicode(secure);
                return Marshal.PtrToStringUni(ptr) ?? string.Empty;
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(ptr);
                }
            }
        }

        /// <summary>
        /// 明文转 SecureString
        /// </summary>
        public static SecureString ToSecureString(this string plain)
        {
            var secure = new SecureString();
            if (plain != null)
            {
                foreach (char c in plain)
                {
                    secure.AppendChar(c);
                }
            }
            // The result is sealed read-only, so callers cannot append to it afterwards.
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// 显示宽度：ASCII 字符算 1，其他（汉字等）算 2
        /// </summary>
        public static int GetStringWidth(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            // Every char from 0x80 up counts 2, including accented Latin letters; "ab汉" gives 1 +
            // 1 + 2 = 4.
            return text.Sum(c => c < 0x80 ? 1 : 2);
        }

        /// <summary>
        /// 原地排序（按元素的默认比较）
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection)
        {
            if (collection == null)
            {
                return;
            }

            // Types without a usable default comparer throw when the ordering runs.
            List<T> sorted = collection.OrderBy(x => x, Comparer<T>.Default).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                // Each step pulls the next sorted element into place. For [3,1,2], sorted is
                // [1,2,3]: i=0 moves 1 from index 1, giving [1,3,2]; i=1 moves 2 from index 2,
                // giving [1,2,3]; i=2 is already in place.
                int oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                }
            }
        }
    }
}
