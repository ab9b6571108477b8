namespace FenneNia.Club.Models
{
    /// <summary>
    /// 战队成员
    /// </summary>
    public class CorpsMember
    {
        public string MemberName { get; set; }

        /// <summary>
        /// 战队职务
        /// </summary>
        public string MemberPosition { get; set; }
    }
}
