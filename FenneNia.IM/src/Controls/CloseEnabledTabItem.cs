/*
 * 聊天窗口的页签：ChatView 关闭时把它从 TabControl 中移除。
 */
using System.Windows.Controls;

namespace FenneNia.IM.Controls
{
    public class CloseEnabledTabItem : TabItem
    {
    }
}
