/*
 * Keeps the list of players who have logged in as one XML file in the program directory, read and
 * rewritten whole through XmlFile on each call. The single shared instance guards every read and
 * write with one lock, so the load, change and write of a save or delete cannot interleave with
 * another call through this class. Saving moves a player to the front, so index 0 is always the
 * latest saved.
 */
using System;
using System.Collections.Generic;
using FenneNia.Config.Models;

namespace FenneNia.Config.Utils
{
    /// <summary>
    /// 登录过的玩家列表，存在程序目录的 userconfig.xml；最近保存的玩家排在最前
    /// </summary>
    public class UserConfigUtil
    {
        private const string DefaultFile = "userconfig.xml";

        private static readonly UserConfigUtil _instance = new UserConfigUtil();

        private readonly object _sync = new object();

        private UserConfigUtil()
        {
        }

        public static UserConfigUtil GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// 读取全部玩家，最近一次登录的在 [0]；没有文件时为空表
        /// </summary>
        /// <param name="file">文件名（程序目录下）</param>
        /// <param name="type">条目类型（UserConfigModel）</param>
        public List<UserConfigModel> LoadAllConfigs(string file = DefaultFile, Type type = null)
        {
            // Monitor locks are reentrant, so SaveConfig and DeletePlayerConfig can call this
            // while already holding the lock.
            lock (_sync)
            {
                return XmlFile.Load<List<UserConfigModel>>(file) ?? new List<UserConfigModel>();
            }
        }

        /// <summary>
        /// 保存玩家：同名的旧记录被替换，新记录放到最前
        /// </summary>
        public void SaveConfig(UserConfigModel model)
        {
            if (model == null)
            {
                return;
            }

            lock (_sync)
            {
                List<UserConfigModel> configs = LoadAllConfigs();
                // Names compare case-sensitively, so "Tom" and "tom" are kept as two entries; a
                // repeated name replaces its older record.
                configs.RemoveAll(c => string.Equals(c.UserName, model.UserName, StringComparison.Ordinal));
                configs.Insert(0, model);
                XmlFile.Save(DefaultFile, configs);
            }
        }

        /// <summary>
        /// 删除玩家（按 UserName）
        /// </summary>
        public void DeletePlayerConfig(UserConfigModel model)
        {
            if (model == null)
            {
                return;
            }

            lock (_sync)
            {
                List<UserConfigModel> configs = LoadAllConfigs();
                // The file is rewritten only when a record was removed; an unknown name leaves it
                // untouched.
                if (configs.RemoveAll(c => string.Equals(c.UserName, model.UserName, StringComparison.Ordinal)) > 0)
                {
                    XmlFile.Save(DefaultFile, configs);
                }
            }
        }
    }
}
