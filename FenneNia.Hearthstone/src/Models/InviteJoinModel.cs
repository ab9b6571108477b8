/*
 * Holds an incoming room invitation in client form, copied from an InviteJoinTeamResp server
 * message.
 */
using FenneNia.Domain;
using FenneNia.Domain.Entity.MessageResp;

namespace FenneNia.Hearthstone.Models
{
    internal class InviteJoinModel
    {
        /// <summary>
        ///  邀请者UID
        /// </summary>
        public long FromUid { get; set; }
        /// <summary>
        ///  邀请者昵称
        /// </summary>
        public string FromPlayerName { get; set; }
        /// <summary>
        ///  被邀请者UID
        /// </summary>
        public long TargetUid { get; set; }
        /// <summary>
        ///  游戏ID
        /// </summary>
        public int GameId { get; set; }
        /// <summary>
        ///  约战房名称 
        /// </summary>
        public string RoomName { get; set; }
        /// <summary>
        ///  通知类型
        /// </summary>
        public EnumNotifyJoinType NotifyType { get; set; }
        /// <summary>
        ///  参赛名称
        /// </summary>
        public string RaceName { get; set; }

        /// <summary>
        /// Copies every field from the response; a null response leaves the model unchanged rather
        /// than clearing it. The notify type is cast straight from the response's numeric code, so
        /// an unknown code gives an undefined enum value instead of an error. ContestName is stored
        /// as RaceName.
        /// </summary>
        public void ToInviteJoinModel(InviteJoinTeamResp resp)
        {
            if (resp == null)
            {
                return;
            }
            FromUid = resp.FromUid;
            FromPlayerName = resp.FromUserName;
            TargetUid = resp.TargetUid;
            GameId = resp.GameId;
            RoomName = resp.RoomName;
            NotifyType = (EnumNotifyJoinType)resp.NotifyType;
            RaceName = resp.ContestName;
        }
    }
}
