namespace FenneNia.Domain.Models
{
    /// <summary>
    /// 游戏详细信息model
    /// </summary>
    public class GameDetailModel
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long Uid { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// lol Id
        /// </summary>
        public string LolId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string LolNickName { get; set; }

        /// <summary>
        /// 英雄名称
        /// </summary>
        public string HeroName { get; set; }

        /// <summary>
        /// 杀数
        /// </summary>
        public int Kills { get; set; }

        /// <summary>
        /// 死亡
        /// </summary>
        public int Deaths { get; set; }

        /// <summary>
        /// 助攻
        /// </summary>
        public int Assists { get; set; }

        /// <summary>
        /// 英雄ID
        /// </summary>
        public int HeroId { get; set; }

        /// <summary>
        /// 队伍
        /// 1=蓝色，2=红色
        /// </summary>
        public int Team { get; set; }

        /// <summary>
        /// 游戏等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// WIN=胜利
        /// </summary>
        public int Win { get; set; }

        /// <summary>
        /// 金币数量
        /// </summary>
        public int GoldEarned { get; set; }

        /// <summary>
        /// 小兵
        /// </summary>
        public int MinionsKilled { get; set; }


        /// <summary>
        /// 野怪
        /// </summary>
        public int NaturalMinionsKilled { get; set; }
    }
}
