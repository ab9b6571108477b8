/*
 * Maps integer status codes to a display name, an image path and a font color, and maps display
 * names back to codes. The three code-based methods cast the int to StatusCodeType and switch on
 * it; any code with no matching case falls back to the Offline result. Playing and Busying share
 * one image and color but keep separate names.
 */
using FenneNia.Domain.Models;

namespace FenneNia.Domain.Utils
{
    /// <summary>
    /// Stateless: every member is const or static, so no instance is needed. The image paths are
    /// WPF component resource paths in the FenneNia.Resources assembly.
    /// </summary>
    public class StatusConverter
    {
        /// <summary>
        /// /FenneNia.Resources;component/Images/Online/im_online.png
        /// </summary>
        public const string OnlineImagePath = "/FenneNia.Resources;component/Images/Online/im_online.png";

        /// <summary>
        /// /FenneNia.Resources;component/Images/Online/im_playing.png
        /// </summary>
        public const string PlayingImagePath = "/FenneNia.Resources;component/Images/Online/im_playing.png";

        /// <summary>
        /// /FenneNia.Resources;component/Images/Online/im_matching.png
        /// </summary>
        public const string MatchingImagePath = "/FenneNia.Resources;component/Images/Online/im_matching.png";

        /// <summary>
        /// /FenneNia.Resources;component/Images/Online/im_away.png
        /// </summary>
        public const string AwayImagePath = "/FenneNia.Resources;component/Images/Online/im_away.png";

        /// <summary>
        /// /FenneNia.Resources;component/Images/Online/im_offline.png
        /// </summary>
        public const string OfflineImagePath = "/FenneNia.Resources;component/Images/Online/im_offline.png";

        /// <summary>
        /// The colors mix eight-digit #AARRGGBB and six-digit #RRGGBB forms, so whatever parses
        /// them has to accept both.
        /// </summary>
        public const string OnlineFontColor = "#FF008000"; // green;

        public const string PlayingFontColor = "#FFFF0000"; // red;

        public const string MatchingFontColor = "#FDAB36"; //  orange

        public const string AwayFontColor = "#FFFFFF00"; // yellow;

        public const string OfflineFontColor = "#777777"; // gray;

        /// <summary>
        /// 状态码转换成 名称
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        public static string StatusCodeToName(int statusCode)
        {
            // An enum cast never validates: for example 99 becomes an unnamed StatusCodeType
            // value, matches no case and drops to the Offline name below.
            var nStatus = (StatusCodeType) statusCode;
            switch (nStatus)
            {
                case StatusCodeType.Online:
                    // string.Format with "{0}" returns its argument unchanged, so each result
                    // equals the plain literal.
                    return string.Format("{0}", "在线");
                case StatusCodeType.Playing:
                    return string.Format("{0}", "游戏中");
                case StatusCodeType.Busying:
                    return string.Format("{0}", "忙碌中");
                case StatusCodeType.Matching:
                    return string.Format("{0}", "匹配中");
                case StatusCodeType.Away:
                    return string.Format("{0}", "离开");
                case StatusCodeType.Offline:
                    return string.Format("{0}", "离线");
            }

            // Reached for any code outside the listed members, giving the same text as Offline.
            return string.Format("{0}", "离线");
        }

        public static string StatusCodeToImage(int statusCode)
        {
            // Same cast as StatusCodeToName, so out-of-range codes also end at the Offline image.
            var nStatus = (StatusCodeType) statusCode;
            switch (nStatus)
            {
                case StatusCodeType.Online:
                    return OnlineImagePath;
                case StatusCodeType.Playing:
                // Busying falls through to Playing and so gets the playing image.
                case StatusCodeType.Busying:
                    return PlayingImagePath;
                case StatusCodeType.Matching:
                    return MatchingImagePath;
                case StatusCodeType.Away:
                    return AwayImagePath;
                case StatusCodeType.Offline:
                    return OfflineImagePath;
            }

            // Fallback for unmatched codes, identical to the Offline case.
            return OfflineImagePath;
        }

        public static string StatusCodeToFontColor(int statusCode)
        {
            // Same cast and case layout as StatusCodeToImage, so the colors follow the same
            // grouping.
            var nStatus = (StatusCodeType) statusCode;
            switch (nStatus)
            {
                case StatusCodeType.Online:
                    return OnlineFontColor;
                case StatusCodeType.Playing:
                case StatusCodeType.Busying:
                    return PlayingFontColor;
                case StatusCodeType.Matching:
                    return MatchingFontColor;
                case StatusCodeType.Away:
                    return AwayFontColor;
                case StatusCodeType.Offline:
                    return OfflineFontColor;
            }
            // Unmatched codes get the Offline color, as with name and image.
            return OfflineFontColor;
        }

        /// <summary>
        /// 状态名称转换成 State
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int StatusNameToCode(string name)
        {
            // Compares exact strings against the names StatusCodeToName produces. The Offline name
            // is not listed, so it, null and any other text all reach the final return.
            switch (name)
            {
                case "在线":
                    // These numbers are literals, not read from StatusCodeType, so changing the
                    // enum does not update them.
                    return 0;
                case "游戏中":
                    return 1;
                case "忙碌中":
                    return 2;
                case "离开":
                    return 3;
                case "匹配中":
                    return 4;
            }

            // Example: "离开" gives 3, while "离线" or null gives 5.
            return 5;
        }
    }
}
