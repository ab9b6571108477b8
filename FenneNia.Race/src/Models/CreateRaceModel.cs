/*
 * Carries one tree node used for race creation and the schedule diagram. Race setup fields, stage
 * fields, timestamps and bracket display fields all sit in one flat class. Children are held in
 * ChildNode, so a whole bracket can be built from one root and walked recursively. Times are plain
 * strings here, unlike the DateTime fields of RaceInfoModel. WealthNumberType is a byte here
 * rather than an int, so copying values between the two models needs a conversion.
 */
using System;
using System.Collections.Generic;

namespace FenneNia.Race.Models
{
    /// <summary>
    /// ParentId and Id are plain ints, and nothing in this class ties them to the ChildNode list,
    /// so callers keep the two consistent.
    /// </summary>
    public class CreateRaceModel
    {
        /// <summary>
        /// 游戏Id
        /// </summary>
        public long GameId { get; set; }

        /// <summary>
        /// 地区Id
        /// </summary>
        public long AreaId { get; set; }

        /// <summary>
        /// 创建赛事人Id
        /// </summary>
        public long CreateMatchUserId { get; set; }

        /// <summary>
        /// 赛事类型
        /// </summary>
        public int MatchModel { get; set; }

        /// <summary>
        /// 赛事密码
        /// </summary>
        public string MatchPwd { get; set; }

        /// <summary>
        /// 赛事竞赛类型
        /// 0:个人赛 1：团体赛
        /// </summary>
        public byte ContestType { get; set; }

        /// <summary>
        /// 财富值类型
        /// </summary>
        public byte WealthNumberType { get; set; }

        /// <summary>
        /// 财富值
        /// </summary>
        public double WealthNumber { get; set; }

        /// <summary>
        /// 报名开始时间
        /// </summary>
        public string EnrollBeginTime { get; set; }

        /// <summary>
        /// 报名结束时间
        /// </summary>
        public string EnrollEndTime { get; set; }

        /// <summary>
        /// 报名类型
        /// </summary>
        public int EnrollType { get; set; }

        /// <summary>
        /// 最大入数队伍数量
        /// </summary>
        public int EnrollTeamCount { get; set; }

        /// <summary>
        /// 拼团间隔
        /// </summary>
        public int JuIntervalTime { get; set; }

        #region 阶段信息
        /// <summary>
        /// 赛程Id
        /// </summary>
        public int DiagramId { get; set; }

        /// <summary>
        /// 父节点Id
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 团队Id
        /// </summary>
        public int TeamId { get; set; }

        /// <summary>
        /// 游戏分数
        /// </summary>
        public int TeamScore { get; set; }

        /// <summary>
        /// 胜利
        /// </summary>
        public byte Result { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 阶段节点Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 阶段Id
        /// </summary>
        public int MatchId { get; set; }

        /// <summary>
        /// 阶段名称
        /// </summary>
        public string MatchName { get; set; }

        /// <summary>
        /// 阶段描述
        /// </summary>
        public string MatchStage { get; set; }

        /// <summary>
        /// bo局数
        /// </summary>
        public int BoCount { get; set; }

        /// <summary>
        /// 阶段开始时间
        /// </summary>
        public string BeginTime { get; set; }

        /// <summary>
        /// /// 1、按照周天固定 2、按照比赛间隔
        /// </summary>
        public int IntervalType { get; set; }

        /// <summary>
        /// 间隔时间 /// Type 为1时表示  该阶段Id ，Type 为2时表示间隔时间
        /// </summary>
        public int IntervalTime { get; set; }
        #endregion

        #region 时间
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }
        #endregion

        #region 赛程图
        /// <summary>
        /// 战队名称
        /// </summary>
        public string TeamName { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string LogoPath { get; set; }
        /// <summary>
        /// 是否晋级 
        /// </summary>
        public bool IsPromotion { get; set; }
        /// <summary>
        /// 比赛时间
        /// </summary>
        public string RaceTime { get; set; }
        #endregion

        /// <summary>
        /// 子节点集合
        /// </summary>
        public List<CreateRaceModel> ChildNode { get; set; }

        /// <summary>
        /// Each new node starts with an empty child list, so callers can add children to ChildNode
        /// or loop over it without a null check.
        /// </summary>
        public CreateRaceModel()
        {
            // Assigning null to ChildNode through its public setter removes this guarantee.
            ChildNode = new List<CreateRaceModel>();
        }
    }
}
