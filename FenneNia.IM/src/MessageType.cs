/*
 * Covers four kinds of received chat message whose numbers equal EnumChatType values;
 * MainViewModel drops any message whose MsgType is none of them.
 */
using FenneNia.Domain;

namespace FenneNia.IM
{
    /// <summary>
    /// 收到的聊天消息类型（RecvMessage.MsgType，取值同 Domain.EnumChatType）
    /// </summary>
    public enum MessageType
    {
        BuddyMessage = (int)EnumChatType.P2PMsg,             //好友消息
        ChannelMessage = (int)EnumChatType.ChannelMsg,       //频道消息
        ClubMessage = (int)EnumChatType.ClubChannelMsg,      //俱乐部消息
        CorpsMessage = (int)EnumChatType.ClubTeamChannelMsg  //战队消息
    }
}
