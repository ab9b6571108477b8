/*
 * Carries the data for a registration check: a team with its contact numbers and member list. It
 * also holds BasicModel, a plain id and name pair for a game or area. None of these types has any
 * behavior.
 */
using System.Collections.Generic;

namespace FenneNia.Race.Models
{
    /// <summary>
    /// 报名检测实体
    /// </summary>
    public class BasicModel
    {
        /// <summary>
        /// 游戏、区域模糊Id
        /// </summary>
        public int ModelId { get; set; }

        /// <summary>
        /// 游戏、区域名称
        /// </summary>
        public string ModelName { get; set; }
    }

    /// <summary>
    /// TeaMenmberses has no initializer, so it stays null until assigned and callers must check it
    /// before iterating.
    /// </summary>
    public class CheckRegistrationModel
    {
        /// <summary>
        /// 战队Id
        /// </summary>
        public long TeamId { get; set; }
        /// <summary>
        /// 战队标题
        /// </summary>
        public string TeamTitle { get; set; }

        /// <summary>
        /// QQ
        /// </summary>
        public string QqNumber { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 战队成员
        /// </summary>
        public List<Menmbers> TeaMenmberses { get; set; }
    }

    /// <summary>
    /// Holds one team member's names and avatar fields.
    /// </summary>
    public class Menmbers
    {
        /// <summary>
        /// 战队成员
        /// </summary>
        public string MembersName { get; set; }

        /// <summary>
        /// 战队成员昵称
        /// </summary>
        public string MembersNiceName { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public int AvatarId { get; set; }
        /// <summary>
        /// 头像路径
        /// </summary>
        public string HeadPortrait { get; set; }
    }
}
