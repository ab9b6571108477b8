/*
 * Dialog listing a team's members for removal, bound to RemoveCorpsMemberViewModel.
 */
using System.Windows;
using FenneNia.Club.ViewModels;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 移除战队成员
    /// </summary>
    public partial class RemoveCorpsMember : Window
    {
        public RemoveCorpsMember(RemoveCorpsMemberViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
