/*
 * Maps an avatar number to a pack URI for a PNG in this assembly's Images/Avatar folder, and falls
 * back to the default image.
 */
namespace FenneNia.Resources
{
    /// <summary>
    /// 头像编号 → 头像图片（本程序集 Images/Avatar 下）
    /// </summary>
    public static class PlayerAvatarConverter
    {
        private const string AvatarPathFormat = "pack://application:,,,/FenneNia.Resources;component/Images/Avatar/{0}.png";

        /// <summary>
        /// 头像 1–10 的图片路径；其他编号为默认头像
        /// </summary>
        public static string GetAvatarByAvatarId(this int avatarId)
        {
            // Both bounds are inclusive; e.g. 0 or 11 give default.png, while 10 gives 10.png.
            if (avatarId < 1 || avatarId > 10)
            {
                return string.Format(AvatarPathFormat, "default");
            }
            return string.Format(AvatarPathFormat, avatarId);
        }
    }
}
