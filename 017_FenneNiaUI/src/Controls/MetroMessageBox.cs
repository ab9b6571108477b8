/*
 * 消息提示框：Show(text) / Show(title, text)。
 */
using System.Windows;

namespace FenneNia.UI.Controls
{
    public static class MetroMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return Show("提示", text);
        }

        public static MessageBoxResult Show(string title, string text)
        {
            return MessageBox.Show(text, title);
        }
    }
}
