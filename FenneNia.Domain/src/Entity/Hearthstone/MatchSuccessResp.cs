using FenneNia.Domain.Entity.MessageModels;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Hearthstone
{
    public class MatchSuccessResp : IMessage
    {
        /// <summary>
        /// 匹配编号
        /// </summary>
        public string MatchId { get; set; }
        /// <summary>
        /// 匹配类型 0：野路子【抢到取消】
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 红方选手
        /// </summary>
        public UserBasicInfo RedSideUser { get; set; }
        /// <summary>
        /// 蓝方选手
        /// </summary>
        public UserBasicInfo BlueSideUser { get; set; }
    }
}
