/*
 * 一个场次的卡片。加载时把自己交给 MatchTypeViewModel 作为 View，ShowTypeDetailsView 展开或收起详情。
 */
using System.Windows;
using System.Windows.Controls;
using FenneNia.Hearthstone.Interfaces;
using FenneNia.Hearthstone.ViewModels;

namespace FenneNia.Hearthstone.Views
{
    public partial class MatchTypeView : UserControl, IMatchTypeView
    {
        public MatchTypeView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        public void ShowTypeDetailsView()
        {
            // Each call flips the panel: Visible becomes Collapsed, and Collapsed or Hidden
            // becomes Visible.
            DetailsPanel.Visibility = DetailsPanel.Visibility == Visibility.Visible
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MatchTypeViewModel;
            if (vm != null)
            {
                // ShowTypeDetailsView can be called through the view model only after Loaded has
                // handed it this view.
                vm.View = this;
            }
        }
    }
}
