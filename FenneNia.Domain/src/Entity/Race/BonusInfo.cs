namespace FenneNia.Domain.Entity.Race
{
    public class BonusInfo
    {
        /// <summary>
        /// 第一名奖励
        /// </summary>
        public double FirstBonus { get; set; }

        /// <summary>
        /// 第二名奖励
        /// </summary>
        public double SecondBonus { get; set; }

        /// <summary>
        /// 第三名奖励
        /// </summary>
        public double ThirdBonus { get; set; }
    }
}
