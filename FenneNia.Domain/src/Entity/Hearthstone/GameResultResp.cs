using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Hearthstone
{
    public class GameResultResp : IMessage
    {
        /// <summary>
        /// 接收者
        /// </summary>
        public long Uid { get; set; }

        /// <summary>
        /// 是否有效 得分是否为负数
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 得分值
        /// </summary>
        public string GameScore { get; set; }

        /// <summary>
        /// 是否对局结束
        /// </summary>
        public bool IsGameOver { get; set; }

        /// <summary>
        /// 赢 uid
        /// </summary>
        public long Winner { get; set; }

        /// <summary>
        /// 输 uid
        /// </summary>
        public long Loser { get; set; }

        /// <summary>
        /// 是否平局
        /// </summary>
        public bool IsTied { get; set; }

        /// <summary>
        /// 经验值
        /// </summary>
        public int ExperienceValue { get; set; }

        /// <summary>
        /// 总经验值
        /// </summary>
        public int TotalExperienceValue { get; set; }

        /// <summary>
        /// 游戏币
        /// </summary>
        public int GamePoint { get; set; }

        /// <summary>
        /// 总游戏币
        /// </summary>
        public int TotalGamePoint { get; set; }

        /// <summary>
        /// 身价
        /// </summary>
        public int Worth { get; set; }

        /// <summary>
        /// 总身价
        /// </summary>
        public int TotalWorth { get; set; }

        /// <summary>
        /// 游戏币
        /// </summary>
        public double Gold { get; set; }

        /// <summary>
        /// 总游戏币
        /// </summary>
        public double TotalGold { get; set; }
    }
}
