namespace FenneNia.Domain
{
    /// <summary>
    /// 聊天群组类型
    /// </summary>
    public enum EnumChatGroupType
    {
        Friend = 0,  //好友群
        Club = 1,  //俱乐部群
        Corp = 2,   //战队群 
        Channel = 3,  //频道群（系统群)

        Corps = Corp,
        ClubMsgChat = 4
    }
}
