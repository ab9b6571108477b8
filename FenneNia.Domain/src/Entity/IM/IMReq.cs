/*
 * Message shapes for buddy presence and chat channels. Every class implements IMessage except
 * GetUserStatusResult, which is the per-buddy row inside GetBuddyOnlineResp. Requests and
 * responses come in pairs, such as GetChannelReq with GetChannelResp and GetChannelNumberReq with
 * GetChannelNumberResp. Joining, quitting and counting members all address a channel by the same
 * int ChannelId.
 */
using System.Collections.Generic;
using FenneNia.Domain.Entity.Main;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class GetBuddyOnlineReq : IMessage
    {
    }
    public class GetBuddyOnlineResp : IMessage
    {
        public List<GetUserStatusResult> UserStatuses { get; set; }
    }

    public class GetChannelNumberReq : IMessage
    {
        public int ChannelId { get; set; }
    }

    public class GetChannelReq : IMessage
    {
    }
    public class GetChannelResp : IMessage
    {
        public List<ChannelInfo> ChannelInfos { get; set; }
        /// <summary>
        /// One value for the whole response, not one per ChannelInfo entry.
        /// </summary>
        public int MaxChannelMember { get; set; }
    }

    public class GetChannelNumberResp : IMessage
    {
        public int ChannelId { get; set; }
        /// <summary>
        /// Carries ChannelId again beside the count, so the count stays tied to its channel.
        /// </summary>
        public int MebNumber { get; set; }
    }

    public class GetUserStatusResult
    {
        /// <summary>
        /// 好友的uid
        /// </summary>
        public long Uid { get; set; }
        /// <summary>
        /// 0:离线，1:在线
        /// </summary>
        public int Status { get; set; }
    }

    public class JoinChannelReq : IMessage
    {
        public int ChannelId { get; set; }
    }

    public class NotifyDeleteBuddyResp : IMessage
    {
        /// <summary>
        /// 注销好友的uid
        /// </summary>
        public long Uid { get; set; }
    }

    public class QuitChannelReq : IMessage
    {
        public int ChannelId { get; set; }
    }
    public class SendChannelMsgReq : IMessage
    {
        public string Text { get; set; }
        public int Type { get; set; }
    }

    /// <summary>
    /// 发送俱乐部公共频道消息
    /// </summary>
    public class SendClubChannelMsgReq : IMessage
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// 发送俱乐部战队频道消息
    /// </summary>
    public class SendClubTeamChannelMsgReq : IMessage
    {
        /// <summary>
        /// Unlike SendClubChannelMsgReq, this adds a long TeamId naming which club team channel
        /// gets Text.
        /// </summary>
        public string Text { get; set; }
        public long TeamId { get; set; }
    }
}
