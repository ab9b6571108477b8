/*
 * Rules window for one game type. The constructor passes the type to a new RaceRulesViewModel
 * through EnumGameId, loading dims the main window, and the confirm button just closes the window.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;

  using MahApps.Metro.Controls;

  using FenneNia.Domain;
  using FenneNia.Race.ViewModels;

  /// <summary>
  /// RaceRulesView.xaml 的交互逻辑
  /// </summary>
  public partial class RaceRulesView : MetroWindow
  {
    public RaceRulesView(EnumGameType gameType)
    {
      InitializeComponent();

      // The game type is set during object initialization, before the bindings read the view
      // model.
      DataContext = new RaceRulesViewModel
      {
        EnumGameId = gameType
      };
      Loaded += OnLoaded;
      Closing += OnClosing;
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      MetroWindow metroWindow = Application.Current.MainWindow as MetroWindow;

      metroWindow?.ShowOverlay();
    }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
    {
      MetroWindow metroWindow = Application.Current.MainWindow as MetroWindow;

      metroWindow?.HideOverlay();
    }

    private void BtnConfirm_OnClick(object sender, RoutedEventArgs e)
    {
      // Close raises Closing, and its handler lifts the main-window overlay, so confirming needs
      // no separate cleanup.
      Close();
    }
  }
}
