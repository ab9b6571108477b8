namespace FenneNia.Profile.Models
{
    /// <summary>
    /// 公共用户信息
    /// </summary>
    public class UserInfoModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 用户头像id
        /// </summary>
        public int AvatarId { get; set; }

        /// <summary>
        /// 账户余额
        /// </summary>
        public double WealthNumber { get; set; }

        /// <summary>
        /// 钻石数
        /// </summary>
        public int Diamond { get; set; }
    }
}
