/*
 * Dialog for giving a club member a new role. Its SetClubRoleView lists the roles below the
 * viewer's own; the command closes the dialog and sends the change.
 */
using System.Windows;
using FenneNia.Club.Models;
using FenneNia.Club.ViewModels;

namespace FenneNia.Club.Views
{
    /// <summary>
    /// 设置军衔
    /// </summary>
    public partial class SetClubRole : Window
    {
        public SetClubRole(PlayModel model, long currentUserWebJobId)
        {
            InitializeComponent();
            TxtPlayerName.Text = model.PlayName;
            DataContext = new SetClubRoleView(model, currentUserWebJobId, Close);
        }
    }
}
