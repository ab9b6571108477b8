/*
 * Refreshes the MyRaceViewModel from DataContext a single time, on the first load where the
 * DataContext is of that type.
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// MyRaceView.xaml 的交互逻辑
    /// </summary>
    public partial class MyRaceView : UserControl
    {
        private Race.ViewModels.MyRaceViewModel _vm;

        public MyRaceView()
        {
            InitializeComponent();

            this.Loaded += this.MyRaceView_Loaded;
        }

        private void MyRaceView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this._vm == null)
            {
                // A missing or differently typed DataContext leaves the field null, so a later Loaded
                // tries again.
                this._vm = this.DataContext as ViewModels.MyRaceViewModel;

                if (this._vm == null)
                {
                    return;
                }

                this._vm.Refresh();
            }
        }
    }
}
