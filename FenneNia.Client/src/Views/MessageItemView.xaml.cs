/*
 * Animates a message item's opacity up and then down to zero when its view model has IsExecute
 * set, and reports the item's Id on the "AnimationCompletedMessage" channel once the fade
 * finishes. Loaded hooks the mouse handlers and starts the first storyboard; moving the pointer
 * over the item stops it, leaving starts a new one unless IsDelete is set, and Unloaded unhooks
 * and stops. Completion, not unloading, leads to Dispose, which clears the storyboard, view model
 * and DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using FenneNia.Client.ViewModels;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.Messaging;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// MessageItemView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageItemView : IDisposable
    {
        private Storyboard _messageStoryboard;
        private MessageItemViewModel _vm;
        private bool _disposed;
        public MessageItemView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public void InitAnimation()
        {
            try
            {
                _messageStoryboard = new Storyboard();
                _messageStoryboard.Completed += OnCompleted;
                var daus = new DoubleAnimationUsingKeyFrames();
                // GirdContent's opacity eases from its current value to 1 by 3 s, then to 0 by 4
                // s; BackEase briefly goes past the target values at the ends of each segment.
                var edf1 = new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3)),
                    Value = 1,
                    EasingFunction = new BackEase { EasingMode = EasingMode.EaseInOut }
                };
                var edf2 = new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(4)),
                    Value = 0,
                    EasingFunction = new BackEase { EasingMode = EasingMode.EaseInOut }
                };
                daus.KeyFrames.Add(edf1);
                daus.KeyFrames.Add(edf2);
                _messageStoryboard.Children.Add(daus);
                Storyboard.SetTargetName(daus, GirdContent.Name);
                Storyboard.SetTargetProperty(daus, new PropertyPath(OpacityProperty));
                // Begun as controllable with this view as the containing object, which lets Stop
                // and Remove(this) act on it later and lets the target name resolve in this view's
                // name scope.
                _messageStoryboard.Begin(this, true);
            }
            catch (Exception)
            {
                LogerHepler.Loger.Error("消息中心动画报错！");
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _vm = DataContext as MessageItemViewModel;
            // Only items whose view model has IsExecute set get the hover handlers and the fade.
            if (_vm != null && _vm.IsExecute)
            {
                MouseMove += OnMouseMove;
                MouseLeave += OnMouseLeave;
                InitAnimation();
            }
        }
        /// <summary>
        /// Runs only when the fade reaches its end without being stopped; it detaches the
        /// storyboard, tells listeners which item Id finished, then disposes this view.
        /// </summary>
        private void OnCompleted(object sender, EventArgs e)
        {
            if (_messageStoryboard != null)
            {
                _messageStoryboard.Stop(this);
                _messageStoryboard.Completed -= OnCompleted;
                _messageStoryboard.Remove(this);
            }
            if (_vm != null)
            {
                Messenger.Default.Send(_vm.MessageItem.Id, "AnimationCompletedMessage");
            }
            Dispose();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            MouseMove -= OnMouseMove;
            MouseLeave -= OnMouseLeave;
            StopAnimation();
        }
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (!_vm.IsDelete)
            {
                InitAnimation();
            }
        }

        /// <summary>
        /// Moving over the item stops the fade, which also drops the storyboard's effect on
        /// opacity; leaving starts a fresh 4 s run.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            StopAnimation();
        }

        public void StopAnimation()
        {
            if (_messageStoryboard != null)
            {
                _messageStoryboard.Stop(this);
            }
        }

        ~MessageItemView()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The _disposed flag makes repeat calls do nothing; only the explicit Dispose path clears
        /// the references, while the finalizer path just sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _messageStoryboard = null;
                _vm = null;

                if (DataContext != null)
                {
                    DataContext = null;
                }
            }
            
            _disposed = true;
        }
    }
}
