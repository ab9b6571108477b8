/*
 * Code-behind for a user control that only loads its XAML; no data context is set here.
 */
using System.Windows.Controls;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// CreateRaceInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class CreateRaceInfoView : UserControl
    {
        public CreateRaceInfoView()
        {
            InitializeComponent();           
        }
    }
}
