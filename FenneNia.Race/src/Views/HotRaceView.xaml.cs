/*
 * Only builds the component tree from the XAML. The Init, load, unload, mouse and selection
 * handlers here run no code, so those events change nothing from the code-behind.
 */
namespace FenneNia.Race.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  /// <summary>
  /// HotRaceView.xaml 的交互逻辑
  /// </summary>
  public partial class HotRaceView : UserControl
  {
    private void Init()
    {
    }

    public HotRaceView()
    {
      InitializeComponent();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
    }

    private void ListBox_OnMouseMove(object sender, MouseEventArgs e)
    {
    }

    private void ListBox_OnMouseLeave(object sender, MouseEventArgs e)
    {
    }

    private void ListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // 选中的卡片交给 PlayerSignUpCommand(事件转命令)
      var vm = this.DataContext as Race.ViewModels.HotRaceViewModel;
      if (vm != null && e.AddedItems.Count > 0)
      {
        vm.PlayerSignUpCommand.Execute(new Infrastructure.MVVM.ExCommandParameter { Parameter = e.AddedItems[0] });
      }
    }
  }
}
