/*
 * Turns the server's club job name into the local rank used by every permission check:
 * 会长 管理员 士官 士兵 其他 = 1 2 3 4 5, a lower number ranking higher.
 * The job codes are those of Domain Role: JOB_03 经理, JOB_02 管理员, JOB_05 战队管理,
 * JOB_06 赛事管理, JOB_01 成员.
 */
using System;

namespace FenneNia.Club.Common
{
    public static class ClubRoleChange
    {
        public static int GetRoleId(string roleName)
        {
            if (string.IsNullOrEmpty(roleName))
            {
                return 5;
            }
            if (Has(roleName, "JOB_03") || Has(roleName, "经理") || Has(roleName, "会长"))
            {
                return 1;
            }
            if (Has(roleName, "JOB_02") || Has(roleName, "管理员"))
            {
                return 2;
            }
            if (Has(roleName, "JOB_05") || Has(roleName, "JOB_06") || Has(roleName, "战队管理") || Has(roleName, "赛事管理"))
            {
                return 3;
            }
            if (Has(roleName, "JOB_01") || Has(roleName, "成员"))
            {
                return 4;
            }
            return 5;
        }

        private static bool Has(string roleName, string key)
        {
            return roleName.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
