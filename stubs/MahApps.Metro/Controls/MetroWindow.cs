// Plain stand-in for MahApps.Metro.Controls.MetroWindow (the MahApps.Metro UI library is not served here);
// not the library itself. A Window whose template lays an overlay (PART_OverlayBox) over the content, and the
// title-bar properties the project's XAML sets (kept as plain dependency properties, no custom chrome).
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Stands in for the library window with a template built in code: a border around a grid that
    /// holds the content and a half-transparent black PART_OverlayBox, which OnApplyTemplate finds
    /// for the overlay methods. The title-bar properties are stored but nothing reads them, unlike
    /// MahApps.Metro, whose title bar they change.
    /// </summary>
    public class MetroWindow : Window
    {
        private const string PART_OverlayBox = "PART_OverlayBox";
        private Grid _overlayBox;

        public static readonly DependencyProperty ShowMinButtonProperty =
            DependencyProperty.Register("ShowMinButton", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowMaxRestoreButtonProperty =
            DependencyProperty.Register("ShowMaxRestoreButton", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowTitleBarProperty =
            DependencyProperty.Register("ShowTitleBar", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty TitleCapsProperty =
            DependencyProperty.Register("TitleCaps", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowIconOnTitleBarProperty =
            DependencyProperty.Register("ShowIconOnTitleBar", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public MetroWindow()
        {
            Template = CreateTemplate();
        }

        public bool ShowMinButton
        {
            get { return (bool)GetValue(ShowMinButtonProperty); }
            set { SetValue(ShowMinButtonProperty, value); }
        }

        public bool ShowMaxRestoreButton
        {
            get { return (bool)GetValue(ShowMaxRestoreButtonProperty); }
            set { SetValue(ShowMaxRestoreButtonProperty, value); }
        }

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }

        public bool TitleCaps
        {
            get { return (bool)GetValue(TitleCapsProperty); }
            set { SetValue(TitleCapsProperty, value); }
        }

        public bool ShowIconOnTitleBar
        {
            get { return (bool)GetValue(ShowIconOnTitleBarProperty); }
            set { SetValue(ShowIconOnTitleBarProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _overlayBox = GetTemplateChild(PART_OverlayBox) as Grid;
        }

        /// <summary>Shows the dimming overlay over the window content.</summary>
        public void ShowOverlay()
        {
            ApplyTemplate();
            if (_overlayBox != null)
            {
                _overlayBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>Hides the dimming overlay.</summary>
        public void HideOverlay()
        {
            ApplyTemplate();
            if (_overlayBox != null)
            {
                _overlayBox.Visibility = Visibility.Hidden;
            }
        }

        public bool IsOverlayVisible()
        {
            ApplyTemplate();
            return _overlayBox != null && _overlayBox.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Shows the overlay at once and returns an already completed task, where the library fades
        /// the overlay in.
        /// </summary>
        public Task ShowOverlayAsync()
        {
            ShowOverlay();
            return Task.FromResult(0);
        }

        public Task HideOverlayAsync()
        {
            HideOverlay();
            return Task.FromResult(0);
        }

        private static ControlTemplate CreateTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));

            var root = new FrameworkElementFactory(typeof(Grid));
            border.AppendChild(root);

            var adorner = new FrameworkElementFactory(typeof(AdornerDecorator));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            adorner.AppendChild(content);
            root.AppendChild(adorner);

            var overlay = new FrameworkElementFactory(typeof(Grid), PART_OverlayBox);
            overlay.SetValue(Panel.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x7F, 0, 0, 0)));
            overlay.SetValue(VisibilityProperty, Visibility.Hidden);
            root.AppendChild(overlay);

            return new ControlTemplate(typeof(MetroWindow)) { VisualTree = border };
        }
    }
}
