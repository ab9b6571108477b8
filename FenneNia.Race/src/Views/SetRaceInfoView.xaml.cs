/*
 * Dialog over the main window for editing SetRaceInfoModel entries through a SetRaceInfoViewModel
 * built in the constructor. Loading shows an overlay on the main window and closing hides it.
 * Every close path therefore restores the main window, whether it is the view model's RequestClose
 * or a true bool sent under the "CloseWindowMessage" token.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using FenneNia.Infrastructure.Interfaces;
using FenneNia.Infrastructure.Messaging;
using FenneNia.Race.Models;
using FenneNia.Race.ViewModels;

namespace FenneNia.Race.Views
{
    /// <summary>
    /// Interaction logic for SetRaceInfoView.xaml
    /// </summary>
    public partial class SetRaceInfoView : MetroWindow
    {
        public SetRaceInfoView(ObservableCollection<SetRaceInfoModel> raceInfoModelList, int currentRaceCount, DateTime signEndTime,int boCount)
        {
            InitializeComponent();
            // The date picker offers no days before the sign-up end time.
            DpDateTime.DisplayDateStart = signEndTime;
            Messenger.Default.Register<bool>(this, "CloseWindowMessage", IsCloseWindow);
            Owner = Application.Current.MainWindow;
            Loaded += OnLoaded;
            Closing += OnClosing;

            DataContext = new SetRaceInfoViewModel(raceInfoModelList, currentRaceCount, signEndTime,boCount);
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            var parentGrid = Application.Current.MainWindow as MetroWindow;
            parentGrid?.ShowOverlay();
            // Only a view model that implements ICloseable can close the window itself; otherwise
            // the message path remains.
            if (DataContext is ICloseable closeable)
            {
                closeable.RequestClose += (_, __) =>
                {
                    Close();
                };
            }
        }
        public void IsCloseWindow(bool isClose)
        {
            if (isClose)
                Close();
        }

        /// <summary>
        /// If the main window is not a MetroWindow, both overlay calls do nothing.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var parentGrid = Application.Current.MainWindow as MetroWindow;
            parentGrid?.HideOverlay();
        }
    }
}
