/*
 * Base view model that keeps the allied and opposing player lists as bindable collections and pops
 * up a dialog for every response text assigned. Views bind to the properties. Background code can
 * assign ResDescription, because the dialog is queued onto the UI dispatcher. Disposal follows the
 * standard pattern, with a finalizer as the fallback.
 */
using FenneNia.Infrastructure.MVVM;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using FenneNia.Config;
using FenneNia.UI.Controls;
using FenneNia.LOL.Models;

namespace FenneNia.LOL.ViewModels
{
    public class LoLViewModelBase : BindableBase, IDisposable
    {
        /// <summary>
        /// Both lists start empty rather than null, so bindings and callers can add items right
        /// away.
        /// </summary>
        public LoLViewModelBase()
        {
            GamePlayer = new ObservableCollection<QueueModel>();
            EnemyGamePlayer = new ObservableCollection<QueueModel>();
        }

        #region 获取队友战力值

        private ObservableCollection<QueueModel> _myGamePlayer;
        public ObservableCollection<QueueModel> GamePlayer
        {
            get { return _myGamePlayer; }
            set
            {
                // This is a reference comparison, so only assigning a different collection object
                // raises a change notification.
                if (_myGamePlayer == value) return;
                _myGamePlayer = value;
                OnPropertyChanged(() => GamePlayer);
            }
        }

        #endregion

        #region 获取对手战力值

        private ObservableCollection<QueueModel> _myEnemyGamePlayer;
        public ObservableCollection<QueueModel> EnemyGamePlayer
        {
            get { return _myEnemyGamePlayer; }
            set
            {
                if (_myEnemyGamePlayer == value) return;
                _myEnemyGamePlayer = value;
                OnPropertyChanged(() => EnemyGamePlayer);
            }
        }

        #endregion

        #region 获取微博响应结果

        private string _resDescription;
        public string ResDescription
        {
            get { return _resDescription; }
            set
            {
                SetProperty( ref _resDescription, value, "ResDescription");
                // Runs on every assignment, even when the text is unchanged, so each set shows a
                // new popup. BeginInvoke queues the dialog without blocking the caller.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { MetroMessageBox.Show("提示", value); }));
            }
        }

        #endregion



        #region 释放资源

        private bool _disposed = false;

        public void Dispose()
        {
            this.Dispose(true);
            // Skips the finalizer, so Dispose(false) does not run again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._disposed)
            {
            }
            _disposed = true;
        }

        ~LoLViewModelBase()
        {
            // Passes false because this runs on the finalizer path and not from user code.
            this.Dispose(false);
        }

        #endregion
    }
}
