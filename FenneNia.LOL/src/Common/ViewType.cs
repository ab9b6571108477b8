/*
 * Names the module's screens with explicit integer values from 0 to 7. Each member carries a
 * Chinese display label in its Description attribute.
 */
using System.ComponentModel;

namespace FenneNia.LOL.Common
{
    public enum ViewType
    {
        [Description("匹配")]
        NewMatchingView = 0,
        [Description("游戏结果")]
        NewResultView = 1,
        [Description("裁判")]
        TakeoverView = 2,
        [Description("比赛进行中")]
        InBattleView = 3,
        [Description("约战")]
        ToWarView = 4,
        [Description("比赛进行中可退出")]
        VoteEscView = 5,
        [Description("匹配组队")]
        GetReadyToWar = 6,
        [Description("寻找队伍")]
        ReadyGoView = 7
    }
}
