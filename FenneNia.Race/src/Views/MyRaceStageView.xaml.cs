/*
 * Stage window that builds its own MyRaceStageViewModel and dims the main window for as long as it
 * stays open. It hands the view model this window's Close method, so the view model can close the
 * dialog directly.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;
  using System.Windows.Controls;

  using MahApps.Metro.Controls;

  /// <summary>
  /// MyRaceStageView.xaml 的交互逻辑
  /// </summary>
  public partial class MyRaceStageView : MetroWindow
  {
    public MyRaceStageView()
    {
      InitializeComponent();

      // Passing Close as a delegate replaces the ICloseable wiring that the other dialogs use.
      this.DataContext = new Race.ViewModels.MyRaceStageViewModel(this.Close);

      this.Loaded += this.OnLoaded;
      this.Closing += this.OnClosing;
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      var metroWindow = Application.Current.MainWindow as MetroWindow;

      metroWindow?.ShowOverlay();
    }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
    {
      var metroWindow = Application.Current.MainWindow as MetroWindow;

      // A close started through the view model's delegate also raises Closing, so the overlay is
      // lifted on that path too.
      metroWindow?.HideOverlay();
    }
  }
}
