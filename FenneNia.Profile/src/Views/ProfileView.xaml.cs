/*
 * Code-behind for the profile page: it refreshes its ProfileViewModel data context whenever the
 * view loads and forwards avatar clicks to the change-avatar command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using FenneNia.Profile.ViewModels;

namespace FenneNia.Profile.Views
{
    /// <summary>
    /// Interaction logic for ProfileView.xaml
    /// </summary>
    public partial class ProfileView
    {
        private ProfileViewModel _vm;
        public ProfileView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the view is reattached, and each time starts a new
            // search; a data context of any other type is ignored.
            _vm = DataContext as ProfileViewModel;
            if (_vm != null)
                _vm.Refresh();
        }

        private void BrAvatar_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vm = DataContext as ProfileViewModel;
            if (vm != null) vm.ChangePlayerAvatarCmd.Execute(null);
        }
    }


}
