/*
 * Sign-up window driven by a RaceRegisterViewModel that the caller supplies. Loading dims the main
 * window and wires the view model's close request. Closing clears the dimming and disposes the
 * view model.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;

  using MahApps.Metro.Controls;

  using FenneNia.Infrastructure.Interfaces;
  using FenneNia.Race.ViewModels;

  /// <summary>
  /// RaceRegisterView.xaml 的交互逻辑
  /// </summary>
  public partial class RaceRegisterView : MetroWindow
  {
    public RaceRegisterView(RaceRegisterViewModel vm)
    {
      this.InitializeComponent();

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
        // If the DataContext does not implement ICloseable, only the user can close the window.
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

      // Every close path runs this handler, whether the view model requested the close or the user
      // closed the window, so the view model is disposed either way.
      RaceRegisterViewModel vm = this.DataContext as RaceRegisterViewModel;

      vm?.Dispose();
    }
  }
}
