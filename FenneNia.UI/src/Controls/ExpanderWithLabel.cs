/*
 * An Expander that starts expanded and shows a string Label as its header. The Label property's
 * change callback copies each new value into Header, so Header follows Label. Setting Header
 * directly does not update Label.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 带标题文字（Label）的折叠面板
    /// </summary>
    public class ExpanderWithLabel : Expander
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ExpanderWithLabel),
                new PropertyMetadata(null, (d, e) => ((ExpanderWithLabel)d).Header = e.NewValue));

        public ExpanderWithLabel()
        {
            IsExpanded = true;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }
}
