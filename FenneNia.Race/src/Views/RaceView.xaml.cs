/*
 * Code-behind for the race tab view that caches its MainViewModel when it loads.
 */
using System.Windows.Controls;
using FenneNia.Race.ViewModels;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// Interaction logic for RaceView.xaml
    /// </summary>
    public partial class RaceView : UserControl
    {
        private MainViewModel _vm;
        public RaceView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            // Set on the first Loaded only; if DataContext isn't a MainViewModel yet, the field
            // stays null and a later load retries.
            if(_vm==null) 
                _vm= DataContext as MainViewModel;
           
        }
    }
}
