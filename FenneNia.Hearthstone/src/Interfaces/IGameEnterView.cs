/*
 * GameEnterView implements this by opening the enter-room window as a modal dialog.
 */
namespace FenneNia.Hearthstone.Interfaces
{
    interface IGameEnterView
    {
        void ShowEnterRoomView();
    }
}
