using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Hearthstone
{
    /// <summary>
    /// 通知对局取消
    /// </summary>
    public class CancelGameResp : IMessage
    {
        /// <summary>
        /// 接收者
        /// </summary>
        public long From { get; set; }

        public long To { get; set; }
        /// <summary>
        /// 发送者
        /// </summary>
        public long Sender { get; set; }
        /// <summary>
        /// 1:取消游戏，2:红方弃权，3蓝方弃权
        /// </summary>
        public int Status { get; set; }

        public string Text { get; set; }
    }
}
