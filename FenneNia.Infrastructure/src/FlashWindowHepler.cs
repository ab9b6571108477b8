/*
 * Makes a WPF window flash its title bar and taskbar button through the Win32 FlashWindowEx call.
 * StartFlash combines FLASHW_ALL with FLASHW_TIMERNOFG, so flashing continues until the window
 * comes to the foreground, and StopFlash sends FLASHW_STOP. Both go through Flash, which gets the
 * native handle and does nothing for a null window or one with no handle yet.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 任务栏闪烁窗口（user32 FlashWindowEx）
    /// </summary>
    public static class FlashWindowHepler
    {
        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;
        private const uint FLASHW_TIMERNOFG = 12;

        /// <summary>
        /// Sequential layout keeps the fields in the order the native FLASHWINFO struct expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary>
        /// 闪烁窗口直到它回到前台（或闪满 count 次）
        /// </summary>
        public static void StartFlash(Window window, uint count = uint.MaxValue)
        {
            // With FLASHW_TIMERNOFG the default count of uint.MaxValue effectively means "until
            // the window is activated".
            Flash(window, FLASHW_ALL | FLASHW_TIMERNOFG, count);
        }

        /// <summary>
        /// 停止闪烁
        /// </summary>
        public static void StopFlash(Window window)
        {
            Flash(window, FLASHW_STOP, 0);
        }

        private static void Flash(Window window, uint flags, uint count)
        {
            if (window == null)
            {
                return;
            }

            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            var info = new FLASHWINFO
            {
                hwnd = hwnd,
                dwFlags = flags,
                uCount = count,
                dwTimeout = 0
            };
            // FlashWindowEx requires cbSize to equal the struct size, and a dwTimeout of 0 uses
            // the cursor blink rate.
            info.cbSize = (uint)Marshal.SizeOf(info);
            FlashWindowEx(ref info);
        }
    }
}
