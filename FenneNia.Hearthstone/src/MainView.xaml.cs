/*
 * Code-behind for the module's root view; the constructor only loads its XAML.
 */
namespace FenneNia.Hearthstone
{
    public partial class MainView
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
