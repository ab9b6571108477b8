using System;
using Microsoft.Win32;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 读取注册表项下的值（只读打开，用完释放）
    /// </summary>
    public class RegistryHepler : IDisposable
    {
        private readonly RegistryKey _key;

        public RegistryHepler(RegistryKey baseKey, string subKey)
        {
            _key = baseKey.OpenSubKey(subKey, false);
        }

        /// <summary>
        /// 读取值，项或值不存在时返回 null（"" 读默认值）
        /// </summary>
        public string Read(string name)
        {
            return _key?.GetValue(name) as string;
        }

        public void Dispose()
        {
            _key?.Dispose();
        }
    }
}
