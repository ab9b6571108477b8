/*
 * Holds the user settings that UserSettingUtil writes to usersetting.xml with XmlSerializer: two
 * game paths, a LOL file-copy flag, the ResizeMode choice, and invite and voice switches.
 */
namespace FenneNia.Config.Models
{
    /// <summary>
    /// 本地的用户设置（usersetting.xml）
    /// </summary>
    public class UserSettingModel
    {
        public string LOLGamePath { get; set; }

        public string HsGamePath { get; set; }

        public bool CopyFileLOL { get; set; }

        /// <summary>
        /// 0 平台最小化  1 保持平台开启
        /// </summary>
        public int ResizeMode { get; set; }

        public bool InviteFriend { get; set; }

        public bool OpenVoice { get; set; }
    }
}
