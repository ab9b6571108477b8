/*
 * Carries one match record for display: match id and name, result text, kill, death and assist
 * counts, gold, experience, hero, time and battle id. Only IsHearthstone notifies bindings, so it
 * is the only value that can change after the record is shown and still update the view; later
 * changes to the other properties do not reach bound controls.
 */
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 游戏战绩信息
    /// </summary>
    public class UserRecordInfoModel : BindableBase
    {
        /// <summary>
        /// Backing field for IsHearthstone, written only through SetProperty so each change is
        /// announced.
        /// </summary>
        private bool _isHearthstone;

        /// <summary>
        /// 比赛ID
        /// </summary>
        public string RiMatchId { get; set; }

        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 比赛名称
        /// </summary>
        public string RiMatchName { get; set; }

        /// <summary>
        /// 比赛结果
        /// </summary>
        public string RiMatchResult { get; set; }

        /// <summary>
        /// 击杀数
        /// </summary>
        public int Killed { get; set; }

        /// <summary>
        /// 死亡数
        /// </summary>
        public int Death { get; set; }

        /// <summary>
        /// 助攻数
        /// </summary>
        public int Assists { get; set; }

        /// <summary>
        /// 金钱
        /// </summary>
        public int Gold { get; set; }

        /// <summary>
        /// 经验
        /// </summary>
        public long Experience { get; set; }

        /// <summary>
        /// 英雄ID
        /// </summary>
        public long HeroId { get; set; }

        /// <summary>
        /// 英雄图片
        /// </summary>
        public string HeroPic { get; set; }

        /// <summary>
        /// 比赛时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 战报ID
        /// </summary>
        public long BattleId { get; set; }

        /// <summary>
        /// 是否是炉石传说
        /// </summary>
        public bool IsHearthstone 
        {
            get { return _isHearthstone; }
            // Going through SetProperty raises PropertyChanged for IsHearthstone, so templates
            // bound to it can switch when a caller flips the flag.
            set { SetProperty(ref _isHearthstone, value); } 
        }

    }
}
