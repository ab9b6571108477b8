using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Domain.Models.Hearthstone
{
    public class TypeModel : BindableBase
    {
        private long _myFreeGold;

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 模式名
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 图标地址，预留
        /// </summary>
        public string HeadIconUrl { get; set; }

        /// <summary>
        /// 背景图地址，预留
        /// </summary>
        public string BkImageUrl { get; set; }

        /// <summary>
        /// 星际蛋币图片地址 预留
        /// </summary>
        public string GlodImageUrl { get; set; }

        /// <summary>
        /// 详情头像，预留
        /// </summary>
        public string DetailHeadIcon { get; set; }


        /// <summary>
        /// 详情背景图，预留
        /// </summary>
        public string DetailBgImage { get; set; }


        /// <summary>
        /// 几黑OPS，预留
        /// </summary>

        public string BlackOps { get; set; }

        /// <summary>
        /// 最小等级 ，预留
        /// </summary>
        public int MinLevel { get; set; }

        /// <summary>
        /// 最小胜点 ，预留
        /// </summary>
        public int MinPoints { get; set; }

        /// <summary>
        /// 下注蛋币，预留
        /// </summary>
        public int BetGold { get; set; }

        /// <summary>
        /// 赢得蛋币，预留
        /// </summary>
        public int WinGold { get; set; }

        /// <summary>
        /// 游戏类型 （custom,normal,rank,elite）
        /// </summary>
        public string GameType { get; set; }

        /// <summary>
        /// 预计时间
        /// </summary>
        public string EstimateTime { get; set; }

        /// <summary>
        /// 自己的免费的蛋币，登录后传递
        /// </summary>
        public long FreeGold
        {
            get => _myFreeGold;
            set
            {
                if (_myFreeGold == value)
                    return;
                _myFreeGold = value;
                OnPropertyChanged(() => FreeGold);
            }
        }

        /// <summary>
        /// 最多赢的蛋币
        /// </summary>
        public long MaxEarnGold { get; set; }

    }
}
