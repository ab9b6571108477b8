/*
 * Referee order page whose settings button opens the live-address settings dialog.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.LOLReferee.ViewModels;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 裁判接单页
    /// </summary>
    public partial class RefereeView : UserControl
    {
        public RefereeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开直播地址设置
        /// </summary>
        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Each click builds a fresh SaveUrlViewModel; ShowDialog blocks until the dialog
            // closes.
            var view = new SaveUrlView
            {
                DataContext = new SaveUrlViewModel(),
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            view.ShowDialog();
        }
    }
}
