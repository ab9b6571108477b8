/*
 * Code-behind that only loads the CardView XAML layout.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    public partial class CardView : UserControl
    {
        public CardView()
        {
            InitializeComponent();          
        }
    }
}
