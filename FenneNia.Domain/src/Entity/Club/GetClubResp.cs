/*
 * Club detail reply that carries identity, level, experience, texts and score as strings, plus log
 * entries and roles. ClubInfoResult derives from this class, so fields added here also appear in
 * club search and club limit replies.
 */
using System.Collections.Generic;
using FenneNia.NetCore.Packet;
using FenneNia.Domain.Entity.MessageModels;

namespace FenneNia.Domain.Entity.Club
{
    public class GetClubResp : IMessage
    {
        public string ClubID { get; set; }
        public string ClubName { get; set; }
        public string ClubLevel { get; set; }
        public string Photo { get; set; }
        public string LevelExperience { get; set; }
        public string Announcement { get; set; }
        public string Intro { get; set; }
        public string Slogan { get; set; }
        public string Integral { get; set; }
        public string Date { get; set; }
        public string MemberID { get; set; }
        /// <summary>
        /// Each log entry reuses ClubLogResult, one per recorded club event.
        /// </summary>
        public List<ClubLogResult> LogList { get; set; }

        /// <summary>
        /// 徽标
        /// </summary>
        public string BadgeUrlPrefix { get; set; }

        /// <summary>
        /// 下一个等级
        /// </summary>
        public string NextClubLevel { get; set; }

        /// <summary>
        /// 下一个等级经验值
        /// </summary>
        public string NextClubLevelExg { get; set; }

        /// <summary>
        /// Roles reuses the Role type, the same one that club members and team members use.
        /// </summary>
        public List<Role> Roles { get; set; }
    }
}
