/*
 * Builds the XAML-defined item layout and adds no behaviour of its own.
 */
namespace FenneNia.Race.Views
{
  using System.Windows.Controls;

  /// <summary>
  /// HotRaceItemView.xaml 的交互逻辑
  /// </summary>
  public partial class HotRaceItemView : UserControl
  {
    public HotRaceItemView()
    {
      InitializeComponent();
    }
  }
}
