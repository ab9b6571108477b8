/*
 * Password entry window for joining a competition. It builds its own RaceRegisterPwdViewModel, is
 * owned by the main window and dims that window while open. Once loaded, it moves keyboard focus
 * to the password box. The view model closes the window through ICloseable, and closing clears the
 * overlay.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;

  using MahApps.Metro.Controls;

  using FenneNia.Infrastructure.Interfaces;
  using FenneNia.Race.ViewModels;

  /// <summary>
  /// RaceRegisterPwdView.xaml 的交互逻辑
  /// </summary>
  public partial class RaceRegisterPwdView : MetroWindow
  {
    public RaceRegisterPwdView()
    {
      this.InitializeComponent();

      this.DataContext = new RaceRegisterPwdViewModel();
      // With the main window as owner, this window stays above it and is minimized or closed along
      // with it.
      this.Owner = Application.Current.MainWindow;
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
        closeable.RequestClose += (_, __) => this.Close();
      }

      // Focus is set in Loaded because the text box can only take keyboard focus once the window
      // is shown.
      this.TbRegisterPwd.Focus();
    }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
    {
      MetroWindow metroWindow = Application.Current.MainWindow as MetroWindow;

      if (metroWindow != null)
      {
        metroWindow.HideOverlay();
      }
    }
  }
}
