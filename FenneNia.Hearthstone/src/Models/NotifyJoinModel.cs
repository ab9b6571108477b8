/*
 * Client-side form of a server notice that a player created or joined a team, filled from a
 * NotifyJoinTeamResp.
 */
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageResp;
using FenneNia.Domain.Models.Hearthstone;

namespace FenneNia.Hearthstone.Models
{
    internal class NotifyJoinModel
    {
        /// <summary>
        /// The nested profile and referee models are created up front because ToJoinGameModel fills
        /// them in place and would throw on null references.
        /// </summary>
        public NotifyJoinModel(){
            JoinPlayerProfile = new PlayerProfileModel();
            RefereeInfo = new HsRefereeModel();
        }

        /// <summary>
        ///  队伍ID
        /// </summary>
        public long TeamId { get; set; }
        /// <summary>
        ///  加入时间
        /// </summary>
        public long JoinTime { get; set; }
        /// <summary>
        ///  房间名
        /// </summary>
        public string RoomName { get; set; }
        /// <summary>
        ///  通知类型
        /// </summary>
        public EnumNotifyJoinType NotifyType { get; set; }
        /// <summary>
        ///  创建队伍还是加入队伍
        /// </summary>
        public EnumTeamType EnumTeamType { get; set; }
        /// <summary>
        ///  加入队伍的玩家信息
        /// </summary>
        public PlayerProfileModel JoinPlayerProfile { get; set; }
        /// <summary>
        ///  裁判信息
        /// </summary>
        public HsRefereeModel RefereeInfo { get; set; }

        /// <summary>
        /// A null response leaves every field as it was. Both enum fields are cast directly from
        /// the response's numeric codes. The player and referee details are handed to the nested
        /// models' own conversion methods, which fill the existing objects rather than replacing
        /// them.
        /// </summary>
        public void ToJoinGameModel(NotifyJoinTeamResp resp)
        {
            if (resp == null)
            {
                return;
            }
            TeamId = resp.TeamId;
            JoinTime = resp.Time;
            RoomName = resp.RoomName;
            NotifyType = (EnumNotifyJoinType)resp.NotifyType;
            EnumTeamType = (EnumTeamType)resp.TeamType;
            JoinPlayerProfile.ToPlayerProfileModel(resp.UserBasicInfo);
            RefereeInfo.ToRefereeModel(resp.RefereeResultInfo);
        }
    }
}
