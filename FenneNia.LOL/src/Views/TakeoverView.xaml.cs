/*
 * Code-behind for a view with an embedded WebBrowser and templated buttons. After every navigation
 * it sets the browser control's Silent property through reflection. Buttons copy their bound
 * item's text to the clipboard, and GetParentObject walks up the visual tree.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using FenneNia.LOL.ViewModels;

namespace FenneNia.LOL.Views
{
    /// <summary>
    /// 母版视图
    /// </summary>
    public partial class TakeoverView
    {
        /// <summary>
        /// Read once from DataContext in the constructor, and the shown code never reassigns it, so
        /// it stays null if DataContext was unset or of another type at that point.
        /// </summary>
        private TakeoverViewModel _vm;

        #region Constructors

        public TakeoverView()
        {
            InitializeComponent();
            Wb.Navigated += WbOnNavigated;

            this._vm = this.DataContext as TakeoverViewModel;
        }

        private void WbOnNavigated(object sender, NavigationEventArgs e)
        {
            // Reads a non-public field of WPF's WebBrowser; when the field or its value is
            // missing, the handler does nothing.
            FieldInfo fld = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fld == null) return;

            object obj = fld.GetValue(this.Wb);
            if (obj == null) return;

            // A late-bound set of the native Silent property to true, which stops the browser
            // showing its own dialog boxes.
            obj.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, obj, new object[] { true });
        }

        #endregion

        #region Containing Event Handlers

        /// <summary>
        /// 将房间信息复制到内存中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                Clipboard.SetDataObject(btn.Tag.ToString());
            }
        }

        #endregion

        #region Containing Members

        /// <summary>
        /// Starts at obj's visual parent, so obj itself is never returned; the result is null once
        /// the walk passes the root without a match.
        /// </summary>
        public T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is T)
                    return (T)parent;
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        #endregion
    }
}
