/*
 * Dialog code-behind that dims the application's main window when the dialog loads and restores it
 * when the dialog closes, so the overlay lasts as long as the dialog. The close icon and both
 * buttons only call Close, which raises Closing and removes the overlay; DialogResult is never
 * set.
 */
namespace FenneNia.LOL.Views.MessagesView
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using MahApps.Metro.Controls;

    /// <summary>
    /// BingdingDeleteView.xaml 的交互逻辑
    /// </summary>
    public partial class BingdingDeleteView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:BingdingDeleteView"/> class.
        /// </summary>
        /// <param name="TitleName">Titile描述作用</param>
        public BingdingDeleteView(string TitleName)
        {
            this.InitializeComponent();
            // The parameter hides the TitleName label field, so "this." is needed to reach the
            // label, which exists only after InitializeComponent.
            this.TitleName.Content = TitleName;   
        }
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // The cast gives null when the main window isn't a MetroWindow, and then the overlay
            // is left alone.
            var metroWindow = Application.Current.MainWindow as MetroWindow;
            if (metroWindow != null)
            {
                metroWindow.HideOverlay();
            }
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove needs the left button held, so other moves return early.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            try
            {
                // DragMove throws if the button is released before it starts; that exception is
                // swallowed.
                this.DragMove();
            }
            catch (System.Exception)
            {
                // 忽略异常
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var metroWindow = Application.Current.MainWindow as MetroWindow;
            if (metroWindow != null)
            {
                metroWindow.ShowOverlay();
            }
        }

        /// <summary>
        /// Button_s the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons share this handler, so they behave the same.
            this.Close();
        }
    }
}
