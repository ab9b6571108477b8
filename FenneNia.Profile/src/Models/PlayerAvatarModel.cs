namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 玩家头像信息
    /// </summary>
    public class PlayerAvatarModel
    {
        /// <summary>
        /// 玩家头像ID
        /// </summary>
        public int AvatarId { get; set;}

        /// <summary>
        /// 玩家头像路径
        /// </summary>
        public string AvatarPath { get; set; }
    }
}
