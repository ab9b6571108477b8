namespace FenneNia.Club.Models
{
    /// <summary>
    /// 俱乐部徽章
    /// </summary>
    public class ClubLogo
    {
        /// <summary>
        /// 前缀/文件名，如 P/1-1.jpg
        /// </summary>
        public string ClubLogoPath { get; set; }
    }
}
