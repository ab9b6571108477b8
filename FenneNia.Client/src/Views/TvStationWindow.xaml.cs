/*
 * Hosts the embedded live-TV view in a MetroWindow. The window hides instead of closing until
 * Dispose asks for a real close. ActivityView is the entry point: it records the open type, sets
 * speaker volume through winmm, places the window, shows it, and forwards the message to the
 * TvBrowserView found in Content on load. Closing is handled only after the window has been shown
 * once. In the hide path the view is hidden, the window is hidden and muted, the main window is
 * activated, and the close is cancelled. The _hideOnClose, _isShowed and IsHidden flags carry this
 * state between these methods.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using FenneNia.Domain;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Resources;
using FenneNia.TvStation.View;

namespace FenneNia.Client.Views
{
    /// <summary>
    /// TvStationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TvStationWindow : MetroWindow
    {
        /// <summary>
        /// 设置音量(扬声器) 
        /// </summary>
        /// <param name="hwo">
        /// 设备ID，如果指向一个HWAVEOUT设备变量，要强制类型转换
        /// 如果是波形映射器，则设为0xFFFFFFFF
        /// </param>
        /// <param name="dwVolume">设置的音量值、高 16bit表示右声道，低16bit表示左声道</param>
        /// <returns>
        /// MMSYSERR_BADDEVICEID
        /// MMSYSERR_INVALPARAM
        /// MMSYSERR_NODRIVER
        /// MMSYSERR_NOMEM
        /// MMSYSERR_NOTSUPPORTED
        /// MMSYSERR_NOERROR 成功
        /// </returns>
        [System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveOutSetVolume")]

        private static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        /// <summary>
        /// 获取单个波形输出设备的音量。 （音频输出设备可通过调用waveOutGetNumDevs函数到一个系统的指示）。
        /// 要确定是否设备支持这个功能，调用waveOutGetDevCaps和检查WAVECAPS_VOLUME标志leftdword的字段的WAVEOUTCAPS结构。
        /// </summary>
        /// <param name="hwo">
        /// 设备标识符的音量。如果此参数为空，该功能返回当前音量设置为WAVE映射器。
        /// </param>
        /// <param name="dwVolume">
        /// 请求到缓冲区的当前音量设置的指针。
        /// 低16位包含了左声道的设置。高16位包含了正确的通道设置。
        /// 一单声设备，前16位只的有效设置。将当前的数量为0的完整的音量，0xFFFF是最大音量。
        /// 请注意，不是所有的设备平衡控制。
        /// </param>
        [System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveOutGetVolume")]
        private static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);

        /// <summary>
        /// 关闭时是否隐藏
        /// </summary>
        private bool _hideOnClose = true;

        /// <summary>
        /// Handlers are attached here, so OnLoaded runs before QuitChannle or ActivityView can
        /// reach _tvStationView.
        /// </summary>
        public TvStationWindow()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Closing += OnClosing;
        }
        /// <summary>
        /// Only ActivityView assigns this, from the incoming message.
        /// </summary>
        public EnumTvOpenType OpenWindowType { get; set; }
        /// <summary>
        /// 是否隐藏（已设置为退出时隐藏）
        /// </summary>
        public bool IsHidden = true;

        /// <summary>
        /// 设置扬声器音量
        /// </summary>
        public void SetVolume(int volume)
        {
            //获取设置数据
            var time = 0X1999 * volume;
            // Worked example: for volume 5, time is 0x1999*5 = 0x7FFD, and the value is
            // 0x7FFD7FFD, the same level in the low (left) and high (right) 16 bits. Volume 10
            // gives 0xFFFA per channel and 0 mutes. Inputs from 0 to 10 keep each half within 16
            // bits.
            var walue = (uint)(time & 0xffff | time << 16);
            //设置数据
            waveOutSetVolume(IntPtr.Zero, walue);
        }

        /// <summary>
        /// 设置窗口位置
        /// </summary>
        /// <param name="isFighting"></param>
        public void SetPosition(bool isFighting)
        {
            // The primary screen width is used, so on other monitors the fighting position is
            // still worked out against the primary screen.
            var width = SystemParameters.PrimaryScreenWidth;
            if (isFighting)
            {
                Top = 0;
                var x = width - Width;
                // Example: a screen 1920 wide and a window 400 wide give Left 1520, the top-right
                // corner. A window wider than the screen is pinned to 0.
                if (x > 0)
                {
                    Left = x;
                }
                else
                {
                    Left = 0;
                }
            }
            else
            {
                // When not fighting, the window lines up with the main window's left edge, 80
                // units below its top.
                var x = Application.Current.MainWindow.Left;
                var y = Application.Current.MainWindow.Top;
                Top = y + 80;

                Left = x;
            }
        }

        /// <summary>
        /// 是否已展示过
        /// </summary>
        private bool _isShowed;
        /// <summary>
        /// 展示
        /// </summary>
        public void ShowWindow()
        {
            // After this flag is set, OnClosing stops letting the close through and applies the
            // hide-or-close rule.
            if (!_isShowed)
            {
                _isShowed = true;
            }

            // A minimized window is restored and then shown; a window that is not minimized is
            // shown directly.
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
                Show();
            }
            else
            {
                Show();
            }

            IsHidden = false;
            Activate();
            //获取焦点
            Topmost = true;
            Topmost = false;
            Focus();
        }

        /// <summary>
        /// 观赛状态显示
        /// </summary>
        /// <param name="tvMsg"></param>
        public void ActivityView(SetTvStationMsg tvMsg)
        {
            try
            {
                // The steps run in a fixed order: volume, position, show, then the inner view gets
                // the message. An exception in any step skips the steps after it and is only
                // logged.
                OpenWindowType = tvMsg.TvOpenType;
                //设置扬声器音量
                SetVolume(5);
                //设置位置
                SetPosition(tvMsg.IsStartFighting);
                //展示
                ShowWindow();
                //判定赋值
                if (_tvStationView != null)
                {
                    _tvStationView.ActivityView(tvMsg);
                }
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(TVBrowserView) ActivityView Exception: {0}", ex.StackTrace);
            }
        }

        public void Dispose()
        {
            // Clearing this flag first makes OnClosing take the real-close branch, so the Close
            // below is not cancelled.
            _hideOnClose = false;
            Close();
        }
        /// <summary>
        /// View控件
        /// </summary>
        private TvBrowserView _tvStationView;

        /// <summary>
        /// OnLoaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The MetroWindow template part is dimmed to half-opacity black. If the template has
            // no such part, nothing is changed.
            Grid overlayBox = GetTemplateChild("PART_OverlayBox") as Grid;
            if (overlayBox != null)
            {
                overlayBox.SetValue(BackgroundProperty, new SolidColorBrush(Colors.Black));
                overlayBox.SetValue(OpacityProperty, 0.5);
            }
            // This is null when Content is not a TvBrowserView; ActivityView checks for that, but
            // QuitChannle and OnClosing do not.
            _tvStationView = Content as TvBrowserView;
        }

        public void QuitChannle()
        {
            // Requires OnLoaded to have set _tvStationView.
            _tvStationView.QuitChannel();
        }

        /// <summary>
        /// 关闭加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Before the first ShowWindow nothing here runs, so the close goes ahead even while
            // _hideOnClose is true.
            if (_isShowed)
            {
                try
                {
                    //关闭IE
                    if (!_hideOnClose)
                    {
                        // Real-close path, reached through Dispose: the view is told to hide with
                        // true and the close is not cancelled.
                        _tvStationView.HiddenView(true);
                    }
                    else
                    {
                        _tvStationView.HiddenView(false);
                        // Hide path: the window stays alive for the next ShowWindow, and its audio
                        // is muted with SetVolume(0).
                        Hide();
                        IsHidden = true;
                        SetVolume(0);
                        if (Application.Current.MainWindow != null)
                            Application.Current.MainWindow.Activate();
                        // The cancel is set last, so an exception in an earlier step leaves the
                        // close uncancelled and the window really closes.
                        e.Cancel = true;
                    }
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(TVStationWindow) OnClosing Exception: {0}", ex.StackTrace);
                }
            }
        }
    }
}
