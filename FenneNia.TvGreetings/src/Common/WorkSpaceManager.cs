/*
 * Keeps one shared registry of workspace view models keyed by display name, so MainViewModel can
 * switch back to an existing view instead of building a new one.
 */
using System.Collections.Generic;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.TvGreetings.Common
{
    public static class WorkSpaceManager
    {
        /// <summary>
        /// 当前模块的工作区，用于接单时切换显示区
        /// </summary>
        private static readonly Dictionary<string, IWorkSpace> Dic = new Dictionary<string, IWorkSpace>();


        public  const string WorkSpaceReferee = "裁判";
        public const string WorkSpaceTakeover = "接管";
        public const string WorkSpaceOrders = "记录";
        public static void Add(string key, IWorkSpace value)
        {
            // The first instance registered under a key wins and later adds with the same key are
            // ignored, which is why MainViewModel can call Add on every read.
            if (Dic.ContainsKey(key))
            {
                return;
            }
            Dic.Add(key, value);
        }

        public static IWorkSpace GetByKey(string key)
        {
            // An unknown key returns null, which MainViewModel treats as the signal to create the
            // workspace.
            if (!Dic.ContainsKey(key))
            {
                return null;
            }

            IWorkSpace o;
            Dic.TryGetValue(key, out o);
            return o;
        }

        public static void Clear()
        {
            foreach (var o in Dic)
            {
                o.Value.Release();
            }
            Dic.Clear();
        }
    }
}
