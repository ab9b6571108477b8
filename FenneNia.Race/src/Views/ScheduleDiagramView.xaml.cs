/*
 * Code-behind for the schedule diagram view, which hands loading of its data to a
 * ScheduleDiagramViewModel taken from its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Race.Models;
using FenneNia.Race.ViewModels;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// Interaction logic for ScheduleDiagramView.xaml
    /// </summary>
    public partial class ScheduleDiagramView : UserControl
    {
        private ScheduleDiagramViewModel _vm;
        public ScheduleDiagramView()
        {
            InitializeComponent();
            this.Loaded += ScheduleDiagramView_Loaded;
        }

        private void ScheduleDiagramView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the control re-enters the visual tree, so the cached
            // view model limits Refresh to the first load; if DataContext is not yet a
            // ScheduleDiagramViewModel, _vm stays null and a later load retries.
            if (_vm == null)
            {
                _vm = DataContext as ScheduleDiagramViewModel;
                if (_vm == null) return;
                _vm.Refresh();
            }
        }
    }
}
