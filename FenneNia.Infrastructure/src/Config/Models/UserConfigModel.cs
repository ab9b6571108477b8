namespace FenneNia.Config.Models
{
    /// <summary>
    /// 本地保存的一个登录过的玩家（userconfig.xml）
    /// </summary>
    public class UserConfigModel
    {
        public int Uid { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// DescUtil 加密后的密码（不记住密码时为空）
        /// </summary>
        public string UserPwd { get; set; }

        /// <summary>
        /// 自动登录 0/1
        /// </summary>
        public int AutoLogin { get; set; }

        /// <summary>
        /// 记住密码 0/1
        /// </summary>
        public int RememberPwd { get; set; }

        public string LastLoginTime { get; set; }

        public int OnLine { get; set; }
    }
}
