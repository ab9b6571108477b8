namespace FenneNia.Domain.Entity.Sign.Models {
    public class SignMonthRewardInfo {
        public long Mid { get; set; }

        /// <summary>
        /// 金币
        /// </summary>
        public int Gold { get; set; }

        /// <summary>
        /// 钻石
        /// </summary>
        public int Diamond { get; set; }

        /// <summary>
        /// 经验
        /// </summary>
        public int Experience { get; set; }

        /// <summary>
        /// 道具
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// 礼包
        /// </summary>
        public string Gift { get; set; }
    }
}
