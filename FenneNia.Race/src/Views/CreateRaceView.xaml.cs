/*
 * Runs Refresh once on the CreateRaceViewModel taken from DataContext, on the first load where
 * that view model is present.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;
  using System.Windows.Controls;

  using FenneNia.Race.ViewModels;

  /// <summary>
  /// CreateRaceView.xaml 的交互逻辑
  /// </summary>
  public partial class CreateRaceView : UserControl
  {
    private CreateRaceViewModel _vm;

    public CreateRaceView()
    {
      InitializeComponent();

      this.Loaded += this.CreateRaceView_Loaded;
    }

    private void CreateRaceView_Loaded(object sender, RoutedEventArgs e)
    {
      // Loaded fires again whenever the control re-enters the visual tree, and the cached field
      // makes those later loads skip Refresh.
      if (this._vm == null)
      {
        this._vm = this.DataContext as CreateRaceViewModel;

        if (this._vm == null)
        {
          return;
        }

        this._vm.Refresh();
      }
    }
  }
}
