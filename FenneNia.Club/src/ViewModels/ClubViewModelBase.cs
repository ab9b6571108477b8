/*
 * Serves as the base for club view models, turning server error texts into log entries and, on one
 * path, a message box. Setting ResDescription logs the text and shows it to the user. Setting
 * ErrorDescription only logs it. Derived classes choose between the two depending on whether the
 * user should see the error.
 */
using System.Windows;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.MVVM;
using FenneNia.UI.Controls;

namespace FenneNia.Club.ViewModels
{
    public class ClubViewModelBase : BindableBase
    {
        private string _resDescription;
        private string _errorDescription;

        public string ResDescription
        {
            get => _resDescription;
            set
            {
                SetProperty(ref _resDescription, value);
                Loger.Info("(Club)PlayerClubService.SendRequest is Failed" + value);
                 // BeginInvoke queues the box on the UI thread without waiting, so this setter can
                 // run on a network callback thread. The box opens on every assignment, even when
                 // the text is unchanged.
                 Application.Current.Dispatcher.BeginInvoke(
                    new System.Action(() => { MetroMessageBox.Show(value); }));

            }
        }

        public string ErrorDescription
        {
            get => _errorDescription;
            set
            {
                SetProperty(ref _errorDescription, value);
                Loger.Error("(Club)PlayerClubService.SendRequest is Failed" + value + ")");
            }
        }

        public void InvokeExceptionAction(string message)
        {
            // Going through the property logs the error once, and the extra ErrorFormat call below
            // logs it a second time.
            ErrorDescription = message;
           
            Loger.ErrorFormat("(Club)PlayerClubService.SendRequest({0})", ErrorDescription);
        }
    }
}
