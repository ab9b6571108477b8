/*
 * A user control whose constructor only builds the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     Interaction logic for NewLOLModuleView.xaml
    /// </summary>
    public partial class NewLOLModuleView : UserControl
    {
        public NewLOLModuleView()
        {
            InitializeComponent();
        }
    }
}
