/*
 * Re-raises wheel input from the schedule list as a MouseWheel event that starts at the list and
 * bubbles up to its ancestors.
 */
namespace FenneNia.Race.Views
{
  using System.Windows.Controls;
  using System.Windows.Input;

  /// <summary>
  /// MyRaceItemView.xaml 的交互逻辑
  /// </summary>
  public partial class MyRaceItemView : UserControl
  {
    public MyRaceItemView()
    {
      InitializeComponent();
    }

    private void LstRaceSchedule_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      ListBox lsb = sender as ListBox;

      if (lsb == null)
      {
        return;
      }

      // The copy keeps the original device, timestamp and delta. The original preview event is not
      // marked handled, so it also continues on its route.
      MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = sender };

      lsb.RaiseEvent(arg);
    }
  }
}
