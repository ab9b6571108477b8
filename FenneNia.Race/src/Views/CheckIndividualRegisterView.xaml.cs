/*
 * Dialog window that builds its own CheckIndividualRegisterViewModel, dims the main window with an
 * overlay while shown, closes when the view model raises RequestClose, and on closing removes the
 * overlay and calls Release on the view model.
 */
using System.ComponentModel;
using MahApps.Metro.Controls;
using System.Windows;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Race.ViewModels;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// CheckIndividualRegisterView.xaml 的交互逻辑
    /// </summary>
    public partial class CheckIndividualRegisterView : MetroWindow
    {
        public CheckIndividualRegisterView()
        {
            InitializeComponent();
            DataContext = new CheckIndividualRegisterViewModel();
            Loaded += OnLoaded;
            Closing += OnClosing;
        }


        /// <summary>
        /// OnLoaded
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The overlay appears only when the main window is a MetroWindow; otherwise nothing is
            // dimmed.
            var mw = Application.Current.MainWindow as MetroWindow;
            if (mw != null)
                mw.ShowOverlay();

            var closeable = DataContext as ICloseable;
            if (closeable != null)
            {
                // A close requested by the view model goes through Close, so OnClosing still runs
                // and removes the overlay.
                closeable.RequestClose += (_, __) => Close();
            }

        }

        /// <summary>
        /// OnClosing
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var mw = Application.Current.MainWindow as MetroWindow;
            if (mw != null)
                mw.HideOverlay();

            // Release runs on every close, whether the view model or the user started it.
            var checkIndividualRegisterViewModel = DataContext as CheckIndividualRegisterViewModel;
            if (checkIndividualRegisterViewModel != null)
            {
                checkIndividualRegisterViewModel.Release();
            }
        }
    }
}
