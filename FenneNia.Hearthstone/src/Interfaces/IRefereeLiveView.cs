/*
 * Declares the one method that passes a live view a new URL string.
 */
namespace FenneNia.Hearthstone.Interfaces
{
    interface IRefereeLiveView
    {
        void ChangeUrl(string url);
    }
}
