// Plain stand-in for MahApps.Metro.Controls.ProgressRing (the MahApps.Metro UI library is not served here);
// not the library itself. Shows an indeterminate progress bar while IsActive is true.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Draws an indeterminate progress bar, hidden while IsActive is false, instead of the
    /// library's animated ring.
    /// </summary>
    public class ProgressRing : Control
    {
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(ProgressRing),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ProgressRing()
        {
            var bar = new FrameworkElementFactory(typeof(ProgressBar));
            bar.SetValue(ProgressBar.IsIndeterminateProperty, true);
            bar.SetValue(MinWidthProperty, 60.0);
            bar.SetValue(MinHeightProperty, 6.0);
            bar.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("IsActive")
            {
                RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            Template = new ControlTemplate(typeof(ProgressRing)) { VisualTree = bar };
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
    }
}
