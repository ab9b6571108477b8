namespace FenneNia.IM
{
    /// <summary>
    /// 好友节点类型（BuddyNodeModel.BuddyMode）
    /// </summary>
    public enum BuddyType
    {
        Buddy = 0,          //好友
        GroupClub = 1,      //俱乐部
        GroupTeam = 2,      //战队
        GroupPrivate = 3    //频道
    }
}
