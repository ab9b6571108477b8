/*
 * Code-behind that only loads the InBattleView XAML layout.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    public partial class InBattleView : UserControl
    {
        public InBattleView()
        {
            InitializeComponent();
        }
    }
}
