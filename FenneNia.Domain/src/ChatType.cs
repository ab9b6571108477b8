/*
 * Gives numeric codes to chat message kinds and to team sides, as used in the client–server
 * protocol. Several members are aliases that share a value with another member.
 */
namespace FenneNia.Domain
{
    /// <summary>
    /// 聊天类型（依据客户端与服务器通信协议）
    /// </summary>
    public enum EnumChatType
    {
        /// <summary>
        /// 系统消息
        /// </summary>
        SystemMsg = 0x00,
        P2PMsg = 0x01,
        GroupMsg = 0x02,
        NomalTeamMsg = 0x04,
        RefereeTeamMsg = 0x08,
        ResultViewMsg = 0x03,
        ChannelMsg = 0x30,   /* 48 系统频道 */
        ClubChannelMsg = 0x06,
        ClubTeamChannelMsg = 0x07,
        PublicRoomMsg = 0x20, /* 大厅聊天室 */
        AnchorChannelMsg = 0x35,
        ToWarMsg = 0x10,    /* 约战消息 */
        ToWarTeamMsg = 0x20, /* 约战房间消息 */
        HsDirectSysMsg = 0x05,  /* 私聊系统消息: Type_Message_Chat_DT; */

        /// <summary>
        /// These aliases equal existing members, so a switch may name only one member of each pair
        /// as a case label.
        /// </summary>
        System = SystemMsg,
        Referee = RefereeTeamMsg,
        Alert = HsDirectSysMsg,
        Game = 0x43
    }

    public enum EnumTeamType
    {
        Blue = 0x01,
        Red = 0x02,
        All = 0x03,
        Sys = 0x04,

        LEFT = Blue,
        RIGHT = Red
    }
}
