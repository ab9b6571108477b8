namespace FenneNia.Race.Models
{
    /// <summary>
    /// 赛事奖励详情
    /// </summary>
    public class RaceBonusDetails
    {
        /// <summary>
        /// 个人赛奖励
        /// </summary>
        public double RegistrationFee { get; set; }

        /// <summary>
        /// 团体赛冠军奖金
        /// </summary>
        public double ChampionBonus { get; set; }

        /// <summary>
        /// 团体赛亚军奖金
        /// </summary>
        public double SecondBonus { get; set; }

        /// <summary>
        /// 团体赛冠军HM
        /// </summary>
        public double FourthBonus { get; set; }
    }
}
