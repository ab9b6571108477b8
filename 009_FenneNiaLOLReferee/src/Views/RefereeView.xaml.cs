using System.Windows;
using System.Windows.Controls;
using FenneNia.LOLReferee.Interfaces;
using FenneNia.LOLReferee.ViewModels;

namespace FenneNia.LOLReferee.Views
{
    /// <summary>
    /// 裁判接单页
    /// </summary>
    public partial class RefereeView : UserControl, IShowSetting
    {
        public RefereeView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                var vm = DataContext as RefereeViewModel;
                if (vm != null)
                {
                    vm.View = this;
                }
            };
        }

        /// <summary>
        /// 打开直播地址设置
        /// </summary>
        public void ShowSettingView()
        {
            var view = new SaveUrlView
            {
                DataContext = new SaveUrlViewModel(),
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            view.ShowDialog();
        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            ShowSettingView();
        }
    }
}
