using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.IM
{
    public class BuddyInfo : IMessage
    {
        /// <summary>
        /// 用户 ID
        /// </summary>
        public long Uid { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 头像序号
        /// </summary>
        public int AvatarId { get; set; }

        /// <summary>
        /// 头像地址
        /// </summary>
        public string Avatar { get; set; }

        public long LastLoginTime { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }
    }
}
