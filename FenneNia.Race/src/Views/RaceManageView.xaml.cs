/*
 * Calls Refresh on the RaceManageViewModel from DataContext only on the first load that finds it,
 * and caches it afterwards.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;
  using System.Windows.Controls;

  using FenneNia.Race.ViewModels;

  /// <summary>
  /// RaceManageView.xaml 的交互逻辑
  /// </summary>
  public partial class RaceManageView : UserControl
  {
    private RaceManageViewModel _vm;

    public RaceManageView()
    {
      InitializeComponent();

      this.Loaded += this.RaceManageView_Loaded;
    }

    private void RaceManageView_Loaded(object sender, RoutedEventArgs e)
    {
      // Once the field is set, later loads skip Refresh. Until then, each load retries the
      // DataContext cast.
      if (this._vm == null)
      {
        this._vm = this.DataContext as RaceManageViewModel;

        if (this._vm == null)
        {
          return;
        }

        this._vm.Refresh();
      }
    }
  }
}
