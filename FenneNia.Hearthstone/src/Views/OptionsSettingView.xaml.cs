/*
 * Code-behind for the room options panel. On first load it hands itself to its
 * OptionsSettingViewModel as View, so the view model can call ShowInviteView to open the invite
 * dialog. The dialog is built on the UI thread with a fresh InviteJoinViewModel and the main
 * window as owner.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.ViewModels;
using FenneNia.Hearthstone.Views;

namespace FenneNia.Hearthstone.Views
{
    public partial class OptionsSettingView : UserControl, IOptionsSettingView
    {
        public OptionsSettingView()
        {
            this.InitializeComponent();

            this.Loaded += OnLoaded;
        }

        #region Method implement from IView

        public void ShowInviteView()
        {
            // Dispatcher.Invoke lets the view model call this from any thread, because the window
            // has to be created on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                InviteJoinView invitejoinview = new InviteJoinView
                {
                    DataContext = new InviteJoinViewModel(),
                    Owner = Application.Current.MainWindow
                };
                // Show is modeless, so the caller returns at once, and each call opens another
                // dialog.
                invitejoinview.Show();
            });
        }

        #endregion

        #region Event For View Show Model

        private OptionsSettingViewModel _vm;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree; this guard keeps
            // the first link.
            if (_vm != null)
            {
                return;
            }
            _vm = this.DataContext as OptionsSettingViewModel;
            // With no matching DataContext, _vm stays null, so a later Loaded tries to link again.
            if (_vm == null)
            {
                return;
            }

            _vm.View = this;
        }

        #endregion
    }
}
