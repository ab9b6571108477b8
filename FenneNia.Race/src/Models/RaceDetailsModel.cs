using System.Collections.Generic;

namespace FenneNia.Race.Models
{
    /// <summary>
    /// 比赛详情实体
    /// </summary>
    public class RaceDetailsModel
    {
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
        /// <summary>
        /// 子节点集合
        /// </summary>
        public List<RaceDetailsModel> ChildNode { get; set; }
    }
}
