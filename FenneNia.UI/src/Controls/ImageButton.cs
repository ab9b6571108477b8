/*
 * A Button that carries three image paths as string dependency properties, one per visual state.
 * The class only stores these paths, and none has a default value, so an unset path stays null.
 * The static constructor points the default style key at ImageButton, so the control's look comes
 * from a template in the theme resources rather than from Button's own style.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 三态图片按钮（图片路径为 pack URI 文本）：平时 NormalImageUri，鼠标移上 HighlightImageUri，按下 PressedImageUri（模板见 Themes/Generic.xaml）
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty NormalImageUriProperty =
            DependencyProperty.Register("NormalImageUri", typeof(string), typeof(ImageButton));

        public static readonly DependencyProperty HighlightImageUriProperty =
            DependencyProperty.Register("HighlightImageUri", typeof(string), typeof(ImageButton));

        public static readonly DependencyProperty PressedImageUriProperty =
            DependencyProperty.Register("PressedImageUri", typeof(string), typeof(ImageButton));

        static ImageButton()
        {
            // Without this override the control would keep Button's default style. With it, WPF
            // looks for a style keyed by ImageButton among the theme resources, and that style
            // must supply the template that uses the three paths.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        public string NormalImageUri
        {
            get { return (string)GetValue(NormalImageUriProperty); }
            set { SetValue(NormalImageUriProperty, value); }
        }

        public string HighlightImageUri
        {
            get { return (string)GetValue(HighlightImageUriProperty); }
            set { SetValue(HighlightImageUriProperty, value); }
        }

        public string PressedImageUri
        {
            get { return (string)GetValue(PressedImageUriProperty); }
            set { SetValue(PressedImageUriProperty, value); }
        }
    }
}
