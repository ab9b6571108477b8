/*
 * Declares the one method a settings screen implements to show its invite view.
 */
namespace FenneNia.Hearthstone.Interfaces
{
    interface IOptionsSettingView
    {
        void ShowInviteView();
    }
}
