/*
 * Declares the one method a view implements to display a MessageModel.
 */
using FenneNia.Hearthstone.Models;
namespace FenneNia.Hearthstone.Interfaces
{
    interface IShowMessageView
    {
        void ShowMessage(MessageModel model);
    }
}
