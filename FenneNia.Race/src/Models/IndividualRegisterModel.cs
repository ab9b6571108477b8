namespace FenneNia.Race.Models
{
    /// <summary>
    /// 个人赛选手信息实体类
    /// </summary>
    public class IndividualRegisterModel
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long Uid { get; set; }

        /// <summary>
        /// 用户名字
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 用户等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 头像Id
        /// </summary>
        public int AvatarId { get; set; }

        /// <summary>
        /// 头像路径
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// QQ
        /// </summary>
        public string QqNumber { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string PhoneNumber { get; set; }
    }
}
