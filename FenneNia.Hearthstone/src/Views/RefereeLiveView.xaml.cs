/*
 * Code-behind for the referee live stream panel. When it loads, a progress ring shows until the
 * embedded WebBrowser raises LoadCompleted, and then the content decorator takes its place. After
 * each navigation it reaches the browser's underlying COM object through reflection to set its
 * Silent property. It also links itself to its RefereeLiveViewModel as View on first load. It
 * flips the hover state of gift items as the mouse enters and leaves them.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.ViewModels;

namespace FenneNia.Hearthstone.Views
{
    public partial class RefereeLiveView : UserControl, IRefereeLiveView
    {
        public RefereeLiveView()
        {
            this.InitializeComponent();

            this.Loaded += OnLoaded;
            Wb.Navigated += WbOnNavigated;
            Wb.LoadCompleted += WbOnLoadCompleted;
        }

        #region Method implement from IView

        public void ChangeUrl(string url)
        {
        }

        #endregion

        #region Event For View Show Model

        private RefereeLiveViewModel _vm;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // These lines run before the guard, so every Loaded shows the ring again until the
            // next LoadCompleted.
            ProgressRing.Visibility = Visibility.Visible;
            Decorator.Visibility = Visibility.Collapsed;

            if (_vm != null)
            {
                return;
            }
            // The link is kept only when DataContext is a RefereeLiveViewModel; otherwise a later
            // Loaded tries again.
            _vm = this.DataContext as RefereeLiveViewModel;
            if (_vm == null)
            {
                return;
            }

            _vm.View = this;
        }

        private void WbOnNavigated(object sender, System.Windows.Navigation.NavigationEventArgs navigationEventArgs)
        {
            // _axIWebBrowser2 is a non-public field of the WPF WebBrowser that holds the COM
            // browser; if the field is not found or is still null, the handler returns without
            // changing anything.
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fiComWebBrowser == null) return;
            object objComWebBrowser = fiComWebBrowser.GetValue(Wb);
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { true });	//禁用错误脚本提示 
        }

        /// <summary>
        /// The content is revealed only when the page has fully loaded, not on Navigated.
        /// </summary>
        private void WbOnLoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs navigationEventArgs)
        {
            ProgressRing.Visibility = Visibility.Collapsed;
            Decorator.Visibility = Visibility.Visible;
        }
        #endregion

        #region gift鼠标事件

        private void StackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // The sender must be a StackPanel whose DataContext is a GiftConfigViewModel; anything
            // else is ignored.
            var stackPanel = sender as StackPanel;
            if (stackPanel != null)
            {
                var gift = stackPanel.DataContext as GiftConfigViewModel;
                if (gift != null)
                {
                    gift.IsMouseMoveItem = true;
                }
            }
        }

        private void StackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            var stackPanel = sender as StackPanel;
            if (stackPanel != null)
            {
                var gift = stackPanel.DataContext as GiftConfigViewModel;
                if (gift != null)
                {
                    gift.IsMouseMoveItem = false;
                    // Leaving an item also resets GiftNumber to 0, so the next hover starts from
                    // zero.
                    gift.GiftNumber = 0;
                }
            }
        }
        #endregion
    }
}
