/*
 * Reads and writes the single UserSettingModel in usersetting.xml under the program directory
 * through XmlFile, serialising access with one lock on the shared instance. A null setting is
 * ignored rather than written.
 */
using FenneNia.Config.Models;

namespace FenneNia.Config.Utils
{
    /// <summary>
    /// 用户设置，存在程序目录的 usersetting.xml
    /// </summary>
    public class UserSettingUtil
    {
        private const string SettingFile = "usersetting.xml";

        private static readonly UserSettingUtil _instance = new UserSettingUtil();

        private readonly object _sync = new object();

        private UserSettingUtil()
        {
        }

        public static UserSettingUtil GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// 读取设置；没有保存过时返回 null
        /// </summary>
        public UserSettingModel GetUserSetting()
        {
            lock (_sync)
            {
                // A missing file gives null, so callers must supply their own defaults.
                return XmlFile.Load<UserSettingModel>(SettingFile);
            }
        }

        public void SaveUserSetting(UserSettingModel setting)
        {
            if (setting == null)
            {
                return;
            }

            lock (_sync)
            {
                XmlFile.Save(SettingFile, setting);
            }
        }
    }
}
