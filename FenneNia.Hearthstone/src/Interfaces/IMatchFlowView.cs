/*
 * Declares showing and closing the ready view and showing a punishment model.
 */
using FenneNia.Domain.Models;

namespace FenneNia.Hearthstone.Interfaces
{
    interface IMatchFlowView
    {
        void ShowReadyView();

        void CloseReadyView();

        void ShowPunishmentView(PunishmentModel mode);
    }
}
