/*
 * Carries one chat line for display: the sender's role name, its source, the text and the Color
 * used to render it, with no behaviour of its own.
 */
using System.Windows.Media;

namespace FenneNia.TvGreetings.Models
{
    public class MessageModel
    {
        /// <summary>
        /// 聊天身份
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// 消息来源
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content { get; set; }
        
        /// <summary>
        /// 文字背景颜色
        /// </summary>
        public Color TextColor { get; set; }
    }
}
