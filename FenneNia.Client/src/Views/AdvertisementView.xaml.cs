/*
 * Shows an advertisement popup as a web page whose URL comes from the "Advertisementweb" app
 * setting. While the popup is open, the main window is dimmed with an overlay: the overlay is
 * added on load only if the main window is visible, and removed on close in every case. After each
 * navigation, the browser's scripting error dialogs are silenced.
 */
using System.ComponentModel;
using System.Configuration;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using MahApps.Metro.Controls;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// AdvertisementView.xaml 的交互逻辑
    /// </summary>
    public partial class AdvertisementView
    {
        public AdvertisementView()
        {
            InitializeComponent();           
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null && mainWindow.Visibility == Visibility.Visible)
            {
                mainWindow.ShowOverlay();
            }
            // If the key is missing, the URL passed to Navigate is null.
            var url = ConfigurationManager.AppSettings["Advertisementweb"];
            Wb.Navigate(url);
            Wb.Navigated += WbOnNavigated;
        }

        private void WbOnNavigated(object sender, NavigationEventArgs e)
        {
            // WPF's WebBrowser does not expose its underlying ActiveX IWebBrowser2 object.
            // Reflection reads the private field that holds it and sets its Silent property, which
            // stops script error dialogs from popping up. If the field or its value is absent, the
            // step is skipped silently.
            FieldInfo axIWebBrowser2Field = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (axIWebBrowser2Field != null)
            {
                object axIWebBrowser2 = axIWebBrowser2Field.GetValue(Wb);

                if (axIWebBrowser2 == null)
                {
                    return;
                }
                
                axIWebBrowser2.GetType().InvokeMember(
                    "Silent",
                    BindingFlags.SetProperty,
                    null,
                    axIWebBrowser2,
                    new object[] { true });
            }
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var mainWindow = Application.Current.MainWindow as MetroWindow;
            if (mainWindow != null)
            {
                mainWindow.HideOverlay();
            }
        }

        private void ImagesButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
