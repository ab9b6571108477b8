/*
 * Lets a caller hand the binding view an OK or cancel result.
 */
namespace FenneNia.Hearthstone.Interfaces
{
    interface IBindingAccountView
    {
        void SetDialogResult(bool isOK);
    }
}
