/*
 * Code-behind for a team item view that only loads its XAML and adds no logic.
 */
using System.Windows.Controls;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// Interaction logic for TeamItemView.xaml
    /// </summary>
    public partial class TeamItemView : UserControl
    {
        public TeamItemView()
        {
            InitializeComponent();
        }
    }
}
