/*
 * Individual sign-up window that dims the main window while open and releases its view model on
 * close. The caller supplies the view model. Loading shows the overlay and lets the view model
 * close the window through ICloseable. Closing hides the overlay and disposes the view model.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;

  using MahApps.Metro.Controls;

  using FenneNia.Infrastructure.Interfaces;

  /// <summary>
  /// IndividualRegisterView.xaml 的交互逻辑
  /// </summary>
  public partial class IndividualRegisterView : MetroWindow
  {
    public IndividualRegisterView(Race.ViewModels.IndividualRegisterViewModel vm)
    {
      InitializeComponent();

      this.DataContext = vm;
      this.Loaded += this.OnLoaded;
      this.Closing += this.OnClosing;
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      MetroWindow metroWindow = Application.Current.MainWindow as MetroWindow;

      if (metroWindow != null)
      {
        metroWindow.ShowOverlay();
      }

      ICloseable closeable = this.DataContext as ICloseable;

      if (closeable != null)
      {
        // The view model asks to close by raising RequestClose. Close then runs OnClosing, which
        // removes the overlay and disposes the view model.
        closeable.RequestClose += (_, __) => this.Close();
      }
    }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
    {
      MetroWindow metroWindow = Application.Current.MainWindow as MetroWindow;

      if (metroWindow != null)
      {
        metroWindow.HideOverlay();
      }

      Race.ViewModels.IndividualRegisterViewModel vm = this.DataContext as ViewModels.IndividualRegisterViewModel;
      vm?.Dispose();
    }
  }
}
