/*
 * Keeps a static registry of workspaces keyed by the display-name constants below. Registration is
 * first-wins, lookup returns null when a key is absent, and Clear releases every workspace before
 * emptying the registry.
 */
using System.Collections.Generic;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Interfaces;

namespace FenneNia.Race.Common
{
    public static class WorkSpaceManager
    {
        public const string WorkSpaceHotRace = "热门赛事";
        public const string WorkSpaceAllRace = "全部赛事";
        public const string WorkSpaceMyRace = "我的比赛";
        public const string WorkSpaceHonor = "荣誉记录";
        public const string WorkSpaceaReward = "奖励中心";
        public const string WorkSpaceCreateRace = "创建赛事";
        public const string WorkSpaceRaceManage = "赛事管理";
        public const string WorkSpaceRaceDetail = "赛事详情";
        public const string WorkSpaceScheduleDiagram = "赛程图";

        private static readonly Dictionary<string, IWorkSpace> Dic =new Dictionary<string, IWorkSpace>();

        static WorkSpaceManager()
        {
        }

        public static void Add(string key,IWorkSpace value)
        {
            // A duplicate key is ignored silently, so the first workspace registered under a name
            // stays until Clear.
            if(Dic.ContainsKey(key))
                return;

            Dic.Add(key,value);
        }

        public static IWorkSpace GetByKey(string key)
        {
            // A missing key yields null rather than throwing, so callers must check the result.
            if(!Dic.ContainsKey(key))
                return null;

            IWorkSpace value;
            Dic.TryGetValue(key,out value);
            return value;
        }

        public static void Clear()
        {
            foreach (var item in Dic)
            {
                // Release runs on every entry before the dictionary is emptied, so after Clear the
                // same keys can be added again.
                item.Value.Release();
            }
            Dic.Clear();
        }
    }
}
