/*
 * Code-behind that only loads the control's XAML.
 */
using System.Windows.Controls;

namespace FenneNia.Hearthstone.Views
{
    public partial class RedPlayerView : UserControl
    {
        public RedPlayerView()
        {
            this.InitializeComponent();
        }
    }
}
