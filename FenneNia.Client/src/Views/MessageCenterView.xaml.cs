/*
 * Hosts the message center and gives it a new MessageCenterViewModel as its DataContext when
 * constructed.
 */
using System.Windows.Controls;
using FenneNia.Client.ViewModels;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// MessageCenterView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageCenterView : UserControl
    {
        public MessageCenterView()
        {
            InitializeComponent();

            DataContext = new MessageCenterViewModel();
        }
    }
}
