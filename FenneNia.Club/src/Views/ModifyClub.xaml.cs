/*
 * Confirmation dialog for removing a member from the club (isRemoveClub true) or handing the club
 * over to them (false). The command closes the dialog and sends the request.
 */
using System.Windows;
using FenneNia.Club.Models;
using FenneNia.Club.ViewModels;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 移除成员 / 转让俱乐部
    /// </summary>
    public partial class ModifyClub : Window
    {
        public ModifyClub(bool isRemoveClub, PlayModel model, long currentUserWebJobId)
        {
            InitializeComponent();
            Title = isRemoveClub ? "移除成员" : "转让俱乐部";
            TxtMessage.Text = isRemoveClub
                ? string.Format("您确定将{0}移出俱乐部吗？", model.PlayName)
                : string.Format("您确定将俱乐部转让给{0}吗？", model.PlayName);
            DataContext = new ModifyClubMemberViewModel(isRemoveClub, model, currentUserWebJobId, Close);
        }
    }
}
