/*
 * Keeps one shared registry of workspace view models keyed by name, so MainViewModel can switch
 * back to an existing workspace instead of building a new one.
 */
using System.Collections.Generic;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Profile.Common
{
    public static class WorkSpaceManager
    {
        /// <summary>
        /// 当前模块的工作区
        /// </summary>
        private static readonly Dictionary<string, IWorkSpace> Dic = new Dictionary<string, IWorkSpace>();

        public static void Add(string key, IWorkSpace value)
        {
            // The first instance registered under a key wins.
            if (Dic.ContainsKey(key))
            {
                return;
            }
            Dic.Add(key, value);
        }

        public static IWorkSpace GetByKey(string key)
        {
            IWorkSpace o;
            Dic.TryGetValue(key, out o);
            return o;
        }
    }
}
