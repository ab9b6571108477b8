/*
 * Chat and stream panel for a TV channel that both the view model and the channel messages drive.
 * On Loaded it takes the TvStationViewModel from DataContext and registers itself as that model's
 * View. From then on the model can push chat lines, gift lines and speaking countdowns through the
 * ITvBrowserView methods. Each of those methods marshals onto the UI thread and appends a
 * Paragraph to one of two FlowDocuments. ActivityView clears the chat log and joins a channel,
 * while QuitChannel and HiddenView leave it. All of these depend on Loaded having already run,
 * because the view model field stays null until then.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Domain.Models;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.TvStation.Interfaces;
using FenneNia.TvStation.Model;
using FenneNia.TvStation.ViewModel;

namespace FenneNia.TvStation.View
{
    public partial class TvBrowserView : UserControl, ITvBrowserView
    {
        /// <summary>
        /// Assigned only in TvBrowserView_Loaded. It is null before that, or when DataContext is
        /// not a TvStationViewModel. In that case calls that use it throw, and the try blocks
        /// around them log the error.
        /// </summary>
        private TvStationViewModel _tvPageDataContext;
        /// <summary>
        /// Supplies TvInfo.ChannelId, which AddMsgToView compares with each sender's Uid to spot
        /// the host.
        /// </summary>
        private readonly PlayerModel _play;

        public TvBrowserView(PlayerModel play)
        {
            InitializeComponent();
            _play = play;
            Loaded += TvBrowserView_Loaded;
        }
        /// <summary>
        ///  释放浏览器控件
        /// </summary>
        public void Dispose()
        {
            // Releases the embedded browser, so nothing may navigate Wb after this call.
            Wb.Dispose();
        }
        /// <summary>
        ///     响应进入电视频道
        /// </summary>
        /// <param name="tvMsg"></param>
        public void ActivityView(SetTvStationMsg tvMsg)
        {
            // BeginInvoke only queues the work, so this returns before the log is cleared and the
            // join happens.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    // Clearing first keeps the previous channel's chat out of the new one.
                    FlowDoc.Blocks.Clear();
                    TbRecord.ScrollToEnd();
                    // The open type is stored before JoinChannelTvChannel, so the model already
                    // holds it while joining.
                    _tvPageDataContext.OpenWindowType = tvMsg.TvOpenType;
                    _tvPageDataContext.JoinChannelTvChannel();
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(TVBrowserView) ActivityView Exception: {0}", ex.StackTrace);
                }
            }));
        }
        /// <summary>
        ///     退出电视频道
        /// </summary>
        public void QuitChannel()
        {
            try
            {
                // Unlike ActivityView, this runs on the calling thread, not through the
                // dispatcher.
                _tvPageDataContext.QuitChannelTvChannel();
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(TVBrowserView) OnClosing Exception: {0}", ex.StackTrace);
            }
        }
        /// <summary>
        ///     隐藏界面
        /// </summary>
        public void HiddenView(bool isDispose)
        {
            try
            {
                _tvPageDataContext.QuitChannelTvChannel();
                // When the control is about to be disposed, the page reset is skipped. Otherwise
                // WebUrl is set to about:blank through the application dispatcher.
                if (!isDispose)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() => { _tvPageDataContext.WebUrl = "about:blank"; }));
                }
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(TVBrowserView) OnClosing Exception: {0}", ex.StackTrace);
            }
        }
        /// <summary>
        ///     增加一条文字消息
        /// </summary>
        /// <param name="msg"></param>
        public void AddMsgToView(MessageModel msg)
        {
            // Invoke is synchronous, so the caller waits until the line is added. There is no try
            // block here, so exceptions reach the caller.
            Dispatcher.Invoke(() =>
            {
                var p = new Paragraph();
                p.Margin = new Thickness(0, 5, 0, 0);
                // A sender whose Uid equals the channel id is the host. For example, with
                // ChannelId 1001 and Uid 1001, the line starts with "Name[主播]：" in red. Any other
                // Uid gets a grey "Name：".
                if (msg.Uid == _play.TvInfo.ChannelId)
                {
                    p.Inlines.Add(new Run { Text = msg.FromName + "[主播]：", Foreground = new SolidColorBrush(Colors.Red), FontSize = 14 });
                }
                else
                {
                    p.Inlines.Add(new Run { Text = msg.FromName + "：", Foreground = new SolidColorBrush(Color.FromRgb(152, 154, 153)), FontSize = 14 });
                }
                p.Inlines.Add(new Run { Text = msg.Content });
                FlowDoc.Blocks.Add(p);
                // Scrolling after each append keeps the newest line in view.
                TbRecord.ScrollToEnd();
            });
        }
        /// <summary>
        ///     增加剩余发言时间
        /// </summary>
        /// <param name="msg"></param>
        public void AddSendMsgTime(MessageModel msg)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    var p = new Paragraph();
                    p.Margin = new Thickness(0, 5, 0, 0);
                    p.Inlines.Add(new Run { Text = "系统提示：", Foreground = Brushes.Yellow });
                    p.Inlines.Add(new Run { Text = "您还有" });
                    // Content is placed between fixed text. For example, Content "30" renders as
                    // "系统提示：您还有30秒可以发言", with the number in yellow.
                    p.Inlines.Add(new Run { Text = msg.Content, Foreground = Brushes.Yellow, FontSize = 14 });
                    p.Inlines.Add(new Run { Text = "秒可以发言" });
                    FlowDoc.Blocks.Add(p);
                    TbRecord.ScrollToEnd();
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(TVBrowserView) AddSendMsgTime Exception: {0}", ex.StackTrace);
                }
            }));
        }
        /// <summary>
        ///     增加一条礼物消息
        /// </summary>
        /// <param name="msg"></param>
        public void AddGiftToView(MessageModel msg)
        {
            // Uses the same format as AddFlowDocGift, but writes to the main chat log instead of
            // the gift panel.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                var p = new Paragraph();
                p.Margin = new Thickness(0, 5, 0, 0);
                p.Inlines.Add(new Run { Text = msg.FromName + "：" });
                p.Inlines.Add(new Run { Text = msg.Content, Foreground = Brushes.Red });
                FlowDoc.Blocks.Add(p);
                TbRecord.ScrollToEnd();
            }));
        }
        /// <summary>
        /// 增加Go送礼物消息
        /// </summary>
        /// <param name="msg"></param>
        public void AddFlowDocGift(MessageModel msg)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                var p = new Paragraph();
                p.Margin = new Thickness(0, 5, 0, 0);
                p.Inlines.Add(new Run { Text = msg.FromName + "：" });
                p.Inlines.Add(new Run { Text = msg.Content, Foreground = Brushes.Red });
                // Gift lines go to the separate FlowDocGift, and TbGift is scrolled instead of
                // TbRecord.
                FlowDocGift.Blocks.Add(p);
                TbGift.ScrollToEnd();
            }));
        }

        private void TvBrowserView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                _tvPageDataContext = DataContext as TvStationViewModel;
                // Registering as View is what lets the view model call back into this control.
                if (_tvPageDataContext != null) _tvPageDataContext.View = this;
                // WebBrowser.Source 不能绑定：WebUrl 变化时导航
                if (_tvPageDataContext != null)
                    _tvPageDataContext.PropertyChanged += (s, a) =>
                    {
                        if (a.PropertyName == "WebUrl" && !string.IsNullOrEmpty(_tvPageDataContext.WebUrl))
                            Wb.Navigate(new Uri(_tvPageDataContext.WebUrl));
                    };
                Wb.Navigated += WbOnNavigated;
                Wb.LoadCompleted += WbOnLoadCompleted;
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(TVBrowserView) Loaded Exception: {0}", ex.StackTrace);
            }
        }
        private void WbOnLoadCompleted(object sender, NavigationEventArgs e)
        {
            // This only ever sets the flag to true, and nothing here resets it.
            _tvPageDataContext.IsCompleted = true;
        }
        private void WbOnNavigated(object sender, NavigationEventArgs e)
        {
            // Reflection reaches WebBrowser's private COM browser object so that its Silent
            // property can be set, which suppresses the browser's dialog boxes. This repeats on
            // every navigation.
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2",
                                                              BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;
            var objComWebBrowser = fiComWebBrowser.GetValue(Wb);
            // The field or its COM object may be absent before the first navigation, so the method
            // just returns in that case.
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser,
                                                    new object[] { true });
        }
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // If the control is not hosted directly in a Window, window is null, and the
                    // resulting exception is caught and logged.
                    var window = Parent as Window;
                    window.DragMove();
                }
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(TVBrowserView) DragMove Exception: {0}", ex.StackTrace);
            }
        }
    }
}
