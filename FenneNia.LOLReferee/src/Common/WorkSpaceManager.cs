/*
 * Keeps a process-wide registry of named workspaces, keyed by the three label constants. View
 * models look each other up here by key and cast the result to drive one another. Clear releases
 * every entry before it empties the registry.
 */
using System.Collections.Generic;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.LOLReferee.Common
{
    public static class WorkSpaceManager
    {
        public const string WorkSpaceReferee = "裁判";
        public const string WorkSpaceTakeover = "接管";
        public const string WorkSpaceOrders = "记录";

        private static readonly Dictionary<string, IWorkSpace> Dic;

        static WorkSpaceManager()
        {
            Dic = new Dictionary<string, IWorkSpace>();
        }

        /// <summary>
        /// The first workspace registered under a key wins, and later calls with the same key are
        /// ignored. To replace an entry, call Clear first.
        /// </summary>
        public static void Add(string key, IWorkSpace value)
        {
            if (Dic.ContainsKey(key))
            {
                return;
            }
            Dic.Add(key, value);
        }

        /// <summary>
        /// Returns null for an unknown key rather than throwing, so callers must check the result.
        /// </summary>
        public static IWorkSpace GetByKey(string key)
        {
            if (!Dic.ContainsKey(key))
            {
                return null;
            }

            IWorkSpace workSpace;
            Dic.TryGetValue(key, out workSpace);
            return workSpace;
        }

        /// <summary>
        /// Calls Release on every workspace, then empties the map. After this, every lookup returns
        /// null until the workspaces are added again.
        /// </summary>
        public static void Clear()
        {
            foreach (KeyValuePair<string, IWorkSpace> keyValuePair in Dic)
            {
                keyValuePair.Value.Release();
            }
            Dic.Clear();
        }
    }
}
