namespace FenneNia.Domain
{
    /// <summary>
    /// 加入房间通知类型
    /// </summary>
    public enum EnumNotifyJoinType
    {
        InviteJoin = 0, //邀请
        DirectJoin = 1, //直接加入
        ReacJoin = 2,  //预订座位
        RefereeJoin = 3,  // 裁判加入

        COMMON = DirectJoin,    //约战邀请
        RACE = ReacJoin         //赛事邀请
    }
}
