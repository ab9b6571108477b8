/*
 * A display model for a player entry. It holds an id, an in-game display name and a nickname, and
 * its ToString returns only the display name.
 */
namespace FenneNia.Client.Models
{
    public class ItemModel
    {
        /// <summary>
        ///     玩家唯一标识
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        ///     游戏内ID
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 重写ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null when DisplayName is unset; WPF item lists show this text when no
            // template is given.
            return DisplayName;
        }
    }
}
