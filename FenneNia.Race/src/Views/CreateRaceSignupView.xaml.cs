/*
 * Code-behind for a user control that only loads its XAML layout; no data context is set here.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// CreateRaceSignupView.xaml 的交互逻辑
    /// </summary>
    public partial class CreateRaceSignupView : UserControl
    {
        public CreateRaceSignupView()
        {
            InitializeComponent();
        }
    }
}
