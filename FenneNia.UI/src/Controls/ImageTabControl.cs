/*
 * A TabControl whose constructor builds the item template in code. Each tab header is a horizontal
 * panel holding a 24×24 image with 4 units of space to its right, followed by vertically centred
 * text. Both bindings resolve against each tab's item. The template is set as a local value in the
 * constructor, so an ItemTemplate given in XAML replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 选项卡：每页的标题显示条目的 IconPath 图标和 DisplayName
    /// </summary>
    public class ImageTabControl : TabControl
    {
        public ImageTabControl()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new Binding("IconPath"));
            image.SetValue(WidthProperty, 24.0);
            image.SetValue(HeightProperty, 24.0);
            image.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
            panel.AppendChild(image);

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("DisplayName"));
            text.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            panel.AppendChild(text);

            ItemTemplate = new DataTemplate { VisualTree = panel };
        }
    }
}
