/*
 * Shows an incoming friend request in a tray balloon and passes the player's choice to the view
 * model. The approve and reject buttons only record a status and close the balloon.
 * OnBalloonClosing then runs the matching command on the view model that was taken from
 * DataContext when the balloon first showed. Closing through the close image, or in any other way,
 * leaves the status Unhandled, so neither command runs. Once closing starts, hovering no longer
 * resets the close timer, and the fade-out storyboard in the XAML ends by closing the parent
 * popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using FenneNia.IM.ViewModels;
using FenneNia.Tray;

namespace FenneNia.IM.Views
{
    /// <summary>
    /// AddBuddyBalloonView.xaml 的交互逻辑
    /// </summary>
    public partial class AddBuddyBalloonView : UserControl
    {
        /// <summary>
        /// Retrieves the text to display, or sets the default text.
        /// </summary>
        public string BalloonTitle
        {
            get { return (string)GetValue(BalloonTiTleProperty); }
            set { SetValue(BalloonTiTleProperty, value); }
        }
        public static readonly DependencyProperty BalloonTiTleProperty = DependencyProperty.Register("BalloonTitle", typeof(string), typeof(AddBuddyBalloonView),
            new FrameworkPropertyMetadata("")); 
        bool _isClosing = false;
        private AddBuddyBallonViewModel _vm;
        private AddBuddyStatus _addBuddyStatus = AddBuddyStatus.Unhandled;
        public AddBuddyBalloonView()
        {
            InitializeComponent();
            TaskbarIcon.AddBalloonShowingHandler(this, OnBalloonShowing);
            TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);
        }

        private void OnBalloonShowing(object sender, RoutedEventArgs e)
        {
            // DataContext is read only once, so a view model assigned later is not picked up.
            if (_vm==null)
            {
                _vm = DataContext as AddBuddyBallonViewModel;
            }
            e.Handled = true;
        }
        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            if (_vm!=null)
            {
                // Unhandled matches no case, so closing without a button click runs nothing.
                switch (_addBuddyStatus)
                {
                    case AddBuddyStatus.Approved:
                        _vm.ApprovedCmd.Execute(null);
                        break;
                    case AddBuddyStatus.Rejected:
                        _vm.RejectedCmd.Execute(null);
                        break;
                }
            }
            
            e.Handled = true;
            // From here on Grid_MouseEnter stops resetting the close timer, so hovering cannot
            // keep a closing balloon alive.
            _isClosing = true;
        }
        private void ImgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CloseBalloon();
        }
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_isClosing==true)
                return;

            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.ResetBalloonCloseTimer();
        }

        /// <summary>
        /// closes the parent popup after a fade-out
        /// **note this method is assigned in the XAML
        /// </summary>
        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if this control is not hosted directly in a
            // Popup.
            var popup = (Popup)Parent;
            popup.IsOpen = false;
        }

        private void BtnApproved_OnClick(object sender, RoutedEventArgs e)
        {
            // The status must be set before CloseBalloon, because OnBalloonClosing reads it to
            // choose the command.
            _addBuddyStatus = AddBuddyStatus.Approved;
            CloseBalloon();
        }
        /// <summary>
        /// 拒绝添加好友
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRjected_OnClick(object sender, RoutedEventArgs e)
        {
            _addBuddyStatus = AddBuddyStatus.Rejected;
            CloseBalloon();
        }


        private enum AddBuddyStatus
        {
            Approved,
            Rejected,
            Unhandled
        }
        /// <summary>
        /// closes the popup
        /// </summary>
        private void CloseBalloon()
        {
            TaskbarIcon taskbar = TaskbarIcon.GetParentTaskbarIcon(this);
            taskbar.CloseBalloon();
        }
    }

}
