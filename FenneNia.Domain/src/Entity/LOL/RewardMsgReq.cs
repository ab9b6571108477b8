using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.LOL
{
    public class RewardMsgReq : IMessage
    {
        /// <summary>
        /// 赠送方ID
        /// </summary>
        public long Uid { get; set; }
        /// <summary>
        /// 赠送方名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 奖励方ID
        /// </summary>
        public long OperationUid { get; set; }
        /// <summary>
        /// 奖励方名称
        /// </summary>
        public string OperationName { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public int Gold { get; set; }
        /// <summary>
        /// 赠送礼品名称
        /// </summary>
        public string GiftName { get; set; }
        /// <summary>
        /// 赠送礼品数量
        /// </summary>
        public int GiftNumber { get; set; }
        /// <summary>
        /// 本方个数
        /// </summary>
        public int OneselfCountGold { get; set; }
        /// <summary>
        /// -1-红方赠送 1-蓝方赠送 0-观战用户赠送
        /// </summary>
        public int SideType { get; set; }
        /// <summary>
        ///  -1-赠送满 5W 以上金币 1-赠送满 10W 以上礼物
        /// </summary>
        public int Type { get; set; }
    }
}
