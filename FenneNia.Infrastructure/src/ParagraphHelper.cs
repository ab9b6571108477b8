/*
 * Builds the FlowDocument blocks for one chat-log entry. A game message is a single coloured
 * paragraph of optional role, optional bold sender and text. A chat message is a section of a
 * steel-blue title paragraph and an indented content paragraph. Null text, and a null name, become
 * empty runs, so callers get a block in every case.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 聊天记录（FlowDocument）里的一条消息
    /// </summary>
    public static class ParagraphHelper
    {
        /// <summary>
        /// 游戏内消息：“[角色]发送者：内容”，整行用给定颜色
        /// </summary>
        public static Paragraph CreateGameMsgParagraph(string role, string from, string text, Color color)
        {
            // The colour is set on the paragraph, so every run added below inherits it.
            var paragraph = new Paragraph { Margin = new Thickness(0, 2, 0, 2), Foreground = new SolidColorBrush(color) };
            // An empty role or sender is left out; role "队伍1", sender "A" and text "hi" give
            // "[队伍1]A：hi".
            if (!string.IsNullOrEmpty(role))
            {
                paragraph.Inlines.Add(new Run("[" + role + "]"));
            }
            if (!string.IsNullOrEmpty(from))
            {
                paragraph.Inlines.Add(new Run(from + "：") { FontWeight = FontWeights.Bold });
            }
            paragraph.Inlines.Add(new Run(text ?? string.Empty));
            return paragraph;
        }

        /// <summary>
        /// 聊天消息：名字一行，内容一行
        /// </summary>
        public static Section CreateChatMsgSection(string name, string text)
        {
            // Passing a null time leaves the title with the name only.
            return CreateChatMsgSection(name, null, text);
        }

        /// <summary>
        /// 聊天消息：“名字 时间”一行，内容一行
        /// </summary>
        public static Section CreateChatMsgSection(string name, string time, string text)
        {
            var title = new Paragraph { Margin = new Thickness(0, 4, 0, 0), Foreground = Brushes.SteelBlue };
            title.Inlines.Add(new Run(name ?? string.Empty) { FontWeight = FontWeights.Bold });
            if (!string.IsNullOrEmpty(time))
            {
                // Two spaces separate name and time, for example "A  12:00".
                title.Inlines.Add(new Run("  " + time));
            }

            // The left indent of 8 sets the content under the title, and the bottom margin spaces
            // the next message.
            var content = new Paragraph(new Run(text ?? string.Empty)) { Margin = new Thickness(8, 0, 0, 4) };

            var section = new Section();
            section.Blocks.Add(title);
            section.Blocks.Add(content);
            return section;
        }
    }
}
