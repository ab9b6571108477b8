/*
 * Holds one player's entry in a round of the player's match: user id and name, in-game name,
 * avatar id and avatar text, and hero name with its avatar text. It is plain data with no
 * behavior.
 */
namespace FenneNia.Race.Models
{
    public class MyRaceRoundTeamInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 用户名字
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 游戏名字
        /// </summary>
        public string GameName { get; set; }

        /// <summary>
        /// 头像Id
        /// </summary>
        public int AvatarId { get; set; }

        public string Avatar { get; set; }

        /// <summary>
        /// 英雄名字
        /// </summary>
        public string HeroName { get; set; }

        public string HeroAvatar { get; set; }
    }
}
