/*
 * Resolves file names against the application base directory and loads or saves one object there
 * with XmlSerializer. It does no locking itself; the config utilities lock around their calls.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace FenneNia.Config.Utils
{
    /// <summary>
    /// 程序目录下的 XML 文件（XmlSerializer）
    /// </summary>
    internal static class XmlFile
    {
        public static string PathOf(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// 读取；文件不存在时返回 default(T)
        /// </summary>
        public static T Load<T>(string fileName)
        {
            string path = PathOf(fileName);
            if (!File.Exists(path))
            {
                // For the lists and models loaded here, default(T) is null.
                return default(T);
            }

            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Save<T>(string fileName, T value)
        {
            // File.Create truncates an existing file, so every save replaces the whole content.
            using (var stream = File.Create(PathOf(fileName)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }
}
