/*
 * Reads and writes string values under one subkey of a given base key, opening the subkey afresh
 * and closing it on every call. Read gives null when the subkey or the value is missing, and
 * converts any stored value with ToString. Write creates the subkey if needed.
 */
using Microsoft.Win32;

namespace FenneNia.Updater.Util
{
    /// <summary>
    /// 读写注册表中一个子键下的值
    /// </summary>
    public class RegistryHepler
    {
        private readonly RegistryKey _baseKey;
        private readonly string _subKey;

        public RegistryHepler(RegistryKey baseKey, string subKey)
        {
            _baseKey = baseKey;
            _subKey = subKey;
        }

        public string Read(string name)
        {
            using (var key = _baseKey.OpenSubKey(_subKey))
            {
                return key?.GetValue(name)?.ToString();
            }
        }

        public void Write(string name, string value)
        {
            using (var key = _baseKey.CreateSubKey(_subKey))
            {
                key?.SetValue(name, value);
            }
        }
    }
}
