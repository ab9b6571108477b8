/*
 * One club level perk, with its name, icon path, value and level label; every property is plain,
 * without change notification.
 */
namespace FenneNia.Club.Models
{
    /// <summary>
    /// 俱乐部等级权限（每级增加的或当前总的）
    /// </summary>
    public class ClubEffectsModel
    {
        public long EffectId { get; set; }
        public string EffectName { get; set; }
        public string EffectImagePath { get; set; }
        public string EffectValue { get; set; }

        /// <summary>
        /// 如 LV2
        /// </summary>
        public string EffectLevel { get; set; }
    }
}
