/*
 * Dialog for picking a club badge. It edits the SelectClubLogoPath of the form copy it is given;
 * OK closes it with DialogResult true, so the caller copies the pick back.
 */
using System.Windows;
using FenneNia.Club.ViewModels;
using FenneNia.Domain.Models;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 选择俱乐部徽章
    /// </summary>
    public partial class ClubLogoSelect : Window
    {
        public ClubLogoSelect(PlayerModel player, ClubAddViewModel addModel)
        {
            InitializeComponent();
            DataContext = addModel;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
