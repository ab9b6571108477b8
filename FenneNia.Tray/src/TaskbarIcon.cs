using System.Windows;

namespace FenneNia.Tray
{
    /// <summary>
    /// 托盘图标：hands on to the TaskbarIcon of the package H.NotifyIcon.Wpf (balloons, tray mouse events,
    /// IsDisposed/Dispose). The balloon routed events and GetParentTaskbarIcon are repeated here so that XAML
    /// (tray:TaskbarIcon.BalloonShowing) and code-behind (TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this))
    /// bind to this type.
    /// </summary>
    public class TaskbarIcon : H.NotifyIcon.TaskbarIcon
    {
        public static new readonly RoutedEvent BalloonShowingEvent = H.NotifyIcon.TaskbarIcon.BalloonShowingEvent;

        public static new readonly RoutedEvent BalloonClosingEvent = H.NotifyIcon.TaskbarIcon.BalloonClosingEvent;

        /// <summary>
        /// The tray icon that shows the given balloon or popup element (set by ShowCustomBalloon).
        /// </summary>
        public static new TaskbarIcon GetParentTaskbarIcon(DependencyObject element)
        {
            return H.NotifyIcon.TaskbarIcon.GetParentTaskbarIcon(element) as TaskbarIcon;
        }
    }
}
