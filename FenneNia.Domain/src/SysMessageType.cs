namespace FenneNia.Domain
{
    /// <summary>
    /// 通知类型
    /// </summary>
    public enum SysMessageType
    {
        /// <summary>
        /// 通知消息
        /// </summary>
        NoticeType = 0x00,

        /// <summary>
        /// 邀请消息
        /// </summary>
        InvitationType = 0x01,

        Info = NoticeType,
        OnlyOne = NoticeType,
        OK = NoticeType,
        Message = NoticeType,
        NORMAL = NoticeType,
        NoBtnOkDefault = NoticeType,

        Approve = InvitationType,
        OkCancel = InvitationType,
        OkOrCancel = InvitationType,
        DIALOG = InvitationType,
        Team = InvitationType,
        ClubChat = InvitationType
    }

    /// <summary>
    /// 处理结果
    /// </summary>
    public enum SysMessageResult
    {
        /// <summary>
        /// 未处理
        /// </summary>
        Unhandled = 0x00,

        /// <summary>
        /// 已接受
        /// </summary>
        Approved = 0x01,

        /// <summary>
        /// 已拒绝
        /// </summary>
        Rejected = 0x02,

        Yes = Approved,
        OK = Approved,
        Success = Approved,
        Confirm = Approved
    }
}
