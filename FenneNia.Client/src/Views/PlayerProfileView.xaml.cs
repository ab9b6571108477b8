/*
 * Code-behind for the player profile panel: clicks on the gold icon, avatar and status list go to
 * commands of the PlayerProfileViewModel in DataContext, and the diamond icon opens the recharge
 * page.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using FenneNia.Client.ViewModels;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;


namespace FenneNia.Client.Views
{
    /// <summary>
    /// PlayerProfileView.xaml 的交互逻辑
    /// </summary>
    public partial class PlayerProfileView : UserControl
    {
        public PlayerProfileView()
        {
            InitializeComponent();
        }
        
        private void ImgMoney_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vm = DataContext as PlayerProfileViewModel;
            vm?.ChangeGoldCmd.Execute(null);
            // Marking the press handled keeps it from bubbling on to parent elements.
            e.Handled = true;
        }
        
        private void ImgDiamond_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var rechargehtml = ConfigurationManager.AppSettings["rechargeweb"];
                Process.Start(rechargehtml);
            }
            catch (Exception ex)
            {
                // A failed start or missing rechargeweb setting is only logged; unlike the login
                // view's links, no message is shown.
                LogerHepler.Loger.Info(string.Format("(Client)打开充值页面出错:{0}", ex.Message));
            }
            e.Handled = true;
        }

        private void BrAvatar_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vm = DataContext as PlayerProfileViewModel;
            vm?.ShowPlayerProfileCmd.Execute(null);
            e.Handled = true;
        }

        private void StatusList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as PlayerProfileViewModel;
            // The raw SelectionChangedEventArgs is handed to the command wrapped in
            // ExCommandParameter.
            vm?.SelectedStatusChangedCmd.Execute(new ExCommandParameter { Parameter = e });
        }

        private void StatusPopup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Swallows presses inside the status popup so they don't bubble to its ancestors.
            e.Handled = true;
        }
    }
}
