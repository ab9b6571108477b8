/*
 * Topmost window that closes when its ImReadyViewModel raises RequestClose or its close grid is
 * clicked. It can be dragged while the left button is held.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenneNia.LOL.ViewModels;

namespace FenneNia.LOL.Views
{
    public partial class ImReadyView : Window
    {
        public ImReadyView()
        {
            InitializeComponent();
            Topmost = true;

            // DataContext is read right after InitializeComponent, so the close handler is
            // attached only when the XAML sets an ImReadyViewModel.
            var viewModel = DataContext as ImReadyViewModel;
            if (viewModel != null)
            {
                viewModel.RequestClose += (s, e) =>
                {
                    Close();
                };
            }
        }

        private void GridClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
