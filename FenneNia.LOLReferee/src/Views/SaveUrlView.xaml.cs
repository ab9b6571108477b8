/*
 * Dialog for choosing the live-address type, stored in the shared RefereeData.SetUrlType: 1 for a
 * Live order, 2 for automatic fetch.
 */
using System.Windows;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.LOLReferee.Common;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 直播地址设置：选择地址类型（1-Live订单，2-自动获取）并保存
    /// </summary>
    public partial class SaveUrlView : Window
    {
        public SaveUrlView()
        {
            InitializeComponent();
            // Only 2 selects the automatic option; any other stored value shows the Live option.
            if (RefereeData.SetUrlType == 2)
            {
                RbAuto.IsChecked = true;
            }
            else
            {
                RbLive.IsChecked = true;
            }
            DataContextChanged += (s, e) =>
            {
                var closeable = DataContext as ICloseable;
                if (closeable != null)
                {
                    // The dialog closes itself when a view model implementing ICloseable raises
                    // RequestClose.
                    closeable.RequestClose += (o, args) => Close();
                }
            };
        }

        private void RbLive_Checked(object sender, RoutedEventArgs e)
        {
            // Each check writes straight to the shared setting, not to the view model.
            RefereeData.SetUrlType = 1;
        }

        private void RbAuto_Checked(object sender, RoutedEventArgs e)
        {
            RefereeData.SetUrlType = 2;
        }
    }
}
