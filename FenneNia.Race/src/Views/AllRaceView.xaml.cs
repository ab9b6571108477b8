/*
 * Refreshes the AllRaceViewModel found in DataContext on the first load where it is present. The
 * full competition list is therefore loaded once per control instance, not on every reload.
 */
namespace FenneNia.Race.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using FenneNia.Race.ViewModels;

    /// <summary>
    /// AllRaceView.xaml 的交互逻辑
    /// </summary>
    public partial class AllRaceView : UserControl
    {
        private AllRaceViewModel vm;

        public AllRaceView()
        {
            InitializeComponent();

            Loaded += AllRaceView_Loaded;
        }

        private void AllRaceView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.vm == null)
            {
                this.vm = this.DataContext as AllRaceViewModel;

                // A DataContext that is not yet an AllRaceViewModel leaves the field null, so the
                // next Loaded retries the cast.
                if (this.vm == null)
                    return;

                this.vm.Refresh();
            }
        }
    }
}
