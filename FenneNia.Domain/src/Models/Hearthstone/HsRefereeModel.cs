/*
 * Holds referee details for a match room. ToRefereeModel fills them from a RefereeInfo message,
 * and RoomModel calls it while building a room.
 */
using FenneNia.Domain.Entity.MessageModels;

namespace FenneNia.Domain.Models.Hearthstone
{
    public class HsRefereeModel
    {
        /// <summary>
        /// 裁判Id
        /// </summary>
        public long RefereeId { get; set; }

        /// <summary>
        /// 历史成绩
        /// </summary>
        public int HistoryCount { get; set; }

        /// <summary>
        /// 游戏昵称
        /// </summary>
        public string RefereeName { get; set; }

        /// <summary>
        /// 游戏荣誉链接地址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 裁判头像链接
        /// </summary>
        public string Avatar { get; set; }


        /// <summary>
        /// 游戏Id
        /// </summary>
        public string GameName { get; set; }

        /// <summary>
        /// 区Id
        /// </summary>
        public string AreaName { get; set; }

        public void ToRefereeModel(RefereeInfo info)
        {
            // A null source leaves every property with its previous value rather than clearing it.
            if (info == null)
                return;
            RefereeId = info.RefereeUserId;
            HistoryCount = info.HistoryCount;
            RefereeName = info.RefereeUserName;
            Url = info.Url;
            Avatar = info.Avatars;
            // GameName takes the source's LolGameId, and Avatar (set above) takes its Avatars
            // string.
            GameName = info.LolGameId;
            AreaName = info.AreaName;
        }
    }
}
