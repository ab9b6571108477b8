/*
 * Declares the one method a match-type screen implements to show type details.
 */
using System.Windows;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IMatchTypeView
    {
        void ShowTypeDetailsView();
    }
}
