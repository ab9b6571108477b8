/*
 * One reception order as seen by a commentator: the requesting user, create and remaining time, a
 * received flag, the commentator's id and level, avatar data, the commentator URL and the channel
 * to watch. GetReceptionOrderResp lists these, and RefereeManagerOrderResp returns one.
 */
namespace FenneNia.Domain.Entity.TvGreetings {
    public class RefereeReceiveInfo {

        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }

        public string UserName { get; set; }

        public long CreateTime { get; set; }

        public int RemainingTime { get; set; }

        public bool IsReceive { get; set; }

        /// <summary>
        /// 解说Id
        /// </summary>
        public long RefereeUserId { get; set; }

        public int Lev { get; set; }

        /// <summary>
        /// URL头像
        /// </summary>
        public string ImageUrl { get; set; }

        public int AvatarId { get; set; }

        public string RefereeUrl { get; set; }

        /// <summary>
        /// 观看频道
        /// </summary>
        public ChannelInfo ChannelInfo { get; set; }
    }
}
