/*
 * 好友面板的模块页签（1 好友，2 群组）及其选中/普通图片。
 */
namespace FenneNia.IM.Models
{
    public class ModuleInfoModel
    {
        /// <summary>
        /// Kept as a string: SelectModule compares it with "1", "2" and "3".
        /// </summary>
        public string ModuleId { get; set; }

        public string ModuleSelectImage { get; set; }

        public string ModuleNormalImage { get; set; }
    }
}
