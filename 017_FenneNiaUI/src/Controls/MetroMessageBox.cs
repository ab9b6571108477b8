// Placeholder until the "shared" part lands FenneNia.UI (only the members LOL calls).
using System.Windows;

namespace FenneNia.UI.Controls
{
    public enum MetroMessageBoxButton { OK, OKCancel, YesNo }
    public enum MetroMessageBoxDefaultButton { Button1, Button2 }
    public enum MetroMessageBoxResult { None, OK, Cancel, Yes, No }

    public static class MetroMessageBox
    {
        public static MetroMessageBoxResult Show(string text) => Show("", text);

        public static MetroMessageBoxResult Show(string title, string text,
            MetroMessageBoxButton button = MetroMessageBoxButton.OK,
            MetroMessageBoxDefaultButton defaultButton = MetroMessageBoxDefaultButton.Button1)
        {
            var r = MessageBox.Show(text, title, button == MetroMessageBoxButton.OK ? MessageBoxButton.OK : MessageBoxButton.YesNo);
            return r == MessageBoxResult.Yes ? MetroMessageBoxResult.Yes : r == MessageBoxResult.No ? MetroMessageBoxResult.No : MetroMessageBoxResult.OK;
        }
    }
}
