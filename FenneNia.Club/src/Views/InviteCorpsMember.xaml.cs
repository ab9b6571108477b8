/*
 * Dialog for inviting club friends into a team, bound to InviteCropsViewModel.
 */
using System.Windows;
using FenneNia.Club.ViewModels;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 邀请战队成员
    /// </summary>
    public partial class InviteCorpsMember : Window
    {
        public InviteCorpsMember(InviteCropsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
