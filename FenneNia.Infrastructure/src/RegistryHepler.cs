/*
 * Opens one registry subkey when constructed, returns value strings through Read and closes the
 * key on Dispose.
 */
using System;
using Microsoft.Win32;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 读注册表的一个键；键不存在时 Read 返回 null
    /// </summary>
    public class RegistryHepler : IDisposable
    {
        private readonly RegistryKey _key;

        public RegistryHepler(RegistryKey baseKey, string subKey)
        {
            // OpenSubKey without a writable flag opens read-only and yields null for a missing
            // subkey, which Read turns into null results.
            _key = baseKey.OpenSubKey(subKey);
        }

        /// <summary>
        /// 读取值（"" 为默认值）
        /// </summary>
        public string Read(string name)
        {
            if (_key == null)
            {
                return null;
            }
            object value = _key.GetValue(name);
            return value == null ? null : value.ToString();
        }

        public void Dispose()
        {
            if (_key != null)
            {
                _key.Dispose();
            }
        }
    }
}
