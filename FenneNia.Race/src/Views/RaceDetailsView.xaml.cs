/*
 * Triggers one Refresh of the RaceDetailsViewModel found in DataContext, the first time the
 * control loads with it attached.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// RaceDetailsView.xaml 的交互逻辑
  /// </summary>
  public partial class RaceDetailsView : UserControl
  {
    private Race.ViewModels.RaceDetailsViewModel _vm;

    public RaceDetailsView()
    {
      InitializeComponent();

      this.Loaded += this.RaceDetailsView_Loaded;
    }

    private void RaceDetailsView_Loaded(object sender, RoutedEventArgs e)
    {
      // Caching the view model stops repeated Loaded events, such as re-showing the control, from
      // refreshing the details again.
      if (this._vm == null)
      {
        this._vm = this.DataContext as ViewModels.RaceDetailsViewModel;

        if (this._vm == null)
        {
          return;
        }

        this._vm.Refresh();
      }
    }
  }
}
