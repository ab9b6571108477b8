/*
 * Small enums and constants of the LOL screens. Values agree with the server's notices: lobby team
 * notices use NotifyType 0, room notices the values below; room chat uses the 约战 chat types of
 * Domain's EnumChatType, takeover chat the system/referee types.
 */
using FenneNia.Domain;

namespace FenneNia.LOL.Common
{
    /// <summary>
    /// 约战房间通知类型
    /// </summary>
    public enum EnumNotifyType
    {
        加入队伍 = 1,
        匹配成功 = 2,
        裁判加入 = 3,
        离开队伍 = 4,
        踢出队伍 = 5
    }

    /// <summary>
    /// 约战房间的队伍（JoinRoomTeam）
    /// </summary>
    public enum TeamType
    {
        队伍1 = 1,
        队伍2 = 2
    }

    /// <summary>
    /// 约战房间聊天消息类型
    /// </summary>
    public enum EnumMsgType
    {
        System = EnumChatType.ToWarMsg,
        ZhuShou = EnumChatType.ToWarTeamMsg
    }

    /// <summary>
    /// 托管界面聊天消息类型
    /// </summary>
    public enum LolChatMsgTypeConst
    {
        System = EnumChatType.SystemMsg,
        RefereeMsg = EnumChatType.RefereeTeamMsg
    }

    /// <summary>
    /// 比赛中玩家状态（MatchConfirmMsg Type 1/2 的 Status）
    /// </summary>
    public static class MatchConfirmPlayerBodyType
    {
        public const int TerminalGame = 1;
    }
}
