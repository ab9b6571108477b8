using System.Collections.Generic;

namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 个人主页
    /// </summary>
    public class ProfileModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId { get; set; }

        /// <summary>
        /// 用户比赛记录
        /// </summary>
        public List<UserRecordInfoModel> UserRecordInfos { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        public UserInfoModel UserInfo { get; set; }

        /// <summary>
        /// 用户荣誉信息
        /// </summary>
        public UserHonorInfoModel UserHonorInfo { get; set; }
    }
}
