using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 三态图片按钮：平时 NormalImageUri，鼠标移上 HighlightImageUri，按下 PressedImageUri（模板见 Themes/Generic.xaml）
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty NormalImageUriProperty =
            DependencyProperty.Register("NormalImageUri", typeof(ImageSource), typeof(ImageButton));

        public static readonly DependencyProperty HighlightImageUriProperty =
            DependencyProperty.Register("HighlightImageUri", typeof(ImageSource), typeof(ImageButton));

        public static readonly DependencyProperty PressedImageUriProperty =
            DependencyProperty.Register("PressedImageUri", typeof(ImageSource), typeof(ImageButton));

        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        public ImageSource NormalImageUri
        {
            get { return (ImageSource)GetValue(NormalImageUriProperty); }
            set { SetValue(NormalImageUriProperty, value); }
        }

        public ImageSource HighlightImageUri
        {
            get { return (ImageSource)GetValue(HighlightImageUriProperty); }
            set { SetValue(HighlightImageUriProperty, value); }
        }

        public ImageSource PressedImageUri
        {
            get { return (ImageSource)GetValue(PressedImageUriProperty); }
            set { SetValue(PressedImageUriProperty, value); }
        }
    }
}
