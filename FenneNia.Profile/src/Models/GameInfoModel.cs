/*
 * Holds plain data for one game: its id, name and short name.
 */
namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 游戏信息
    /// </summary>
    public class GameInfoModel
    {
        /// <summary>
        /// 游戏ID
        /// </summary>
        public long GameId { get; set; }

        /// <summary>
        /// 游戏名字
        /// </summary>
        public string GameName { get; set; }

        /// <summary>
        /// 游戏简称
        /// </summary>
        public string GameShortName { get; set; }  

        /// <summary>
        /// Returns only the name, so a list or combo box that shows items through ToString lists
        /// games by name.
        /// </summary>
        public override string ToString()
        {
            return GameName;
        }       
    }
}
