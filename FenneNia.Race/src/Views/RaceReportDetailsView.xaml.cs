/*
 * Refreshes the report details view model every time the control loads, so returning to the screen
 * reloads the report.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// RaceReportDetailsView.xaml 的交互逻辑
  /// </summary>
  public partial class RaceReportDetailsView : UserControl
  {
    private Race.ViewModels.RaceReportDetailsViewModel _vm;

    public RaceReportDetailsView()
    {
      InitializeComponent();

      this.Loaded += this.RaceReportDetailsView_Loaded;
    }

    private void RaceReportDetailsView_Loaded(object sender, RoutedEventArgs e)
    {
      // The field is reassigned on each load rather than cached, so a replaced DataContext is
      // picked up and refreshed.
      this._vm = this.DataContext as ViewModels.RaceReportDetailsViewModel;

      if (this._vm == null)
      {
        return;
      }

      this._vm.Refresh();
    }
  }
}
