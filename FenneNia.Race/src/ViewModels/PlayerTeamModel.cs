/*
 * Data holder for one player in a team, with identity, avatar, grade and per-match statistics, and
 * no behaviour of its own.
 */
namespace FenneNia.Race.ViewModels
{
    /// <summary>
    /// 玩家分队模型
    /// </summary>
    public class PlayerTeamModel
    {
        public int TeamId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public int AvatarId { get; set; }
        public string Avatar { get; set; }
        public string Grade { get; set; }
        public int HeroExperience { get; set; }
        public int PlatformIntegral { get; set; }
        public int PlatformExperience { get; set; }
        /// <summary>
        /// KAD and BroadcastAndAntiEye are strings, unlike the other statistics, which are ints.
        /// </summary>
        public string KAD { get; set; }
        public int GoldEarned { get; set; }
        public int MinionsKilled { get; set; }
        public int OutputDamage { get; set; }
        public int AffordDamage { get; set; }
        public string BroadcastAndAntiEye { get; set; }
        public string LolId { get; set; }
        public string LolNickName { get; set; }
    }
}
