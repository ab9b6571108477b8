/*
 * Keeps one registry of workspaces for the whole process, keyed by the screen-name constants below
 * and shared by every caller through static state.
 */
using System.Collections.Generic;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Hearthstone.Common{
    public static class WorkSpaceManager{
        public const string GameHome = "游戏主页";
        public const string GameEnter = "游戏入口";
        public const string MatchFlow = "匹配流程";
        public const string MatchPlaying = "匹配游戏";
        public const string DirectPlaying = "约战游戏";
        public const string PlayEnd = "游戏结束";

        static readonly Dictionary<string, IWorkSpace> StrDic;

        static WorkSpaceManager(){
            StrDic = new Dictionary<string, IWorkSpace>();
        }

        /// <summary>
        /// The first registration for a key wins; a later Add with the same key is ignored without
        /// error.
        /// </summary>
        public static void Add(string key, IWorkSpace value){
            if (StrDic.ContainsKey(key)){
                return;
            }
            StrDic.Add(key, value);
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing.
        /// </summary>
        public static IWorkSpace GetByKey(string key){
            if (!StrDic.ContainsKey(key)){
                return null;
            }
            IWorkSpace ws;
            StrDic.TryGetValue(key, out ws);
            return ws;
        }

        /// <summary>
        /// Calls Release on each registered workspace before emptying the registry, so a later Add
        /// with the same key registers a new instance.
        /// </summary>
        public static void Clear(){
            foreach (var kvp in StrDic){
                kvp.Value.Release();
            }
            StrDic.Clear();
        }
    }
}
