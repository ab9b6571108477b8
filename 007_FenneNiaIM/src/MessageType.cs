namespace FenneNia.IM
{
    /// <summary>
    /// 收到的聊天消息类型（RecvMessage.MsgType，取值同 Domain.EnumChatType）
    /// </summary>
    public enum MessageType
    {
        BuddyMessage = 0x01,    //好友消息 P2PMsg
        ChannelMessage = 0x30,  //频道消息 ChannelMsg
        ClubMessage = 0x06,     //俱乐部消息 ClubChannelMsg
        CorpsMessage = 0x07     //战队消息 ClubTeamChannelMsg
    }
}
