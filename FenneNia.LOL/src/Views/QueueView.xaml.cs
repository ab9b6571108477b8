/*
 * A user control whose code-behind does nothing beyond loading its XAML content.
 */
using System.Windows.Controls;

namespace FenneNia.LOL.Views
{
    /// <summary>
    ///     QueueView.xaml 的交互逻辑
    /// </summary>
    public partial class QueueView : UserControl
    {
        public QueueView()
        {
            InitializeComponent();
        }
    }
}
