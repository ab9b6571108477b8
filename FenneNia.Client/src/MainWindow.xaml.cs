/*
 * Hosts the client's main window: on load it uses MEF to compose the plug-in systems found in the
 * program folder, and shows the one matching the selected navigation item in the content region.
 * Each plug-in view is built once through RegisteSysView, tagged with a Uid and kept in _elements,
 * so later lookups by Uid or by navigation item can reuse it. The chat and TV windows are created
 * in the constructor. Background tasks fill them with their module views and hand the UI work back
 * to the dispatcher. Messenger messages drive tab switching, profile display, TV state and closing
 * the greeting dialog, and closing releases modules, child windows, the view model and the tray
 * icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using FenneNia.Client.Models;
using FenneNia.Client.Views;
using FenneNia.Client.ViewModels;
using FenneNia.Domain;
using FenneNia.Domain.Entity.TvStation;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.ModuleCore;
using FenneNia.Tray;
using FenneNia.UI.Controls;

namespace FenneNia.Client
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Set only when the greeting dialog is shown after the advert closes; OrderManageAction
        /// uses it to close that dialog and does nothing while it is null.
        /// </summary>
        private TvGreetingsView _tvGreetingsView;
        /// <summary>
        /// Read from DataContext on the first Loaded; it supplies the Player passed to every module
        /// view, the module check IsVerifyModule and the command that changes the TV address.
        /// </summary>
        private MainWindowViewModel _vm;
        /// <summary>
        /// 系统模块
        /// </summary>
        private readonly List<UIElement> _elements =new List<UIElement>();
        /// <summary>
        /// Kept so ReleaseModules can dispose it; the lazily created system instances come from
        /// this container.
        /// </summary>
        private CompositionContainer _container;
        /// <summary>
        /// Both child windows are built up front and set to null when closed; BtnShowIM_OnClick
        /// rebuilds the IM window in that case.
        /// </summary>
        private IMWindow _imWindow;
        /// <summary>
        /// Filled with the TV module view by InitTvWindow and driven by SetTvStatus and
        /// BtnTv_Click.
        /// </summary>
        private TvStationWindow _tvWindow;

        /// <summary>
        /// Filled by ComposeParts in LoadModules with every ISystem export found in the program
        /// folder. Each Lazy creates its system only when Value is first read. The metadata carries
        /// the Uid, display name, nickname, background image and left-region flag used to pick and
        /// lay out a view.
        /// </summary>
        [ImportMany]
        IEnumerable<Lazy<ISystem, IMetadata>> _modules; //所有System

        /// <summary>
        /// Handlers are registered under string tokens; a message runs a handler only when its
        /// sender uses the same token and payload type.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Closing += OnClosing;
            Closed += OnClosed;
            Activated += OnActivated;
            ContentRendered += OnContentRendered;

            Messenger.Default.Register<SetTvStationMsg>(this, "TvSetStatusMsg", SetTvStatus);
            Messenger.Default.Register<string>(this, "NavigationTopMsg", NavigationTopTabAction);
            Messenger.Default.Register<bool>(this, "IsOrderManageMessage", OrderManageAction);
            Messenger.Default.Register<ItemModel>(this, "ShowPlayerProfileMsg", ShowPlayerProfileAction);
            // ApplyTemplate builds the window's template now without showing it, so later code can
            // set its Content and call its methods while it stays hidden.
            _tvWindow = new TvStationWindow();
            _tvWindow.ApplyTemplate();
            _tvWindow.Closed += (o, e) => { _tvWindow = null; };

            _imWindow = new IMWindow();
            _imWindow.ApplyTemplate();
            _imWindow.Closed += (o, e) => { _imWindow = null; };
        }


        /// <summary>
        /// Order matters here: the view model is read before modules load because every module view
        /// is built with _vm.Player, and the selection handler is hooked only after composition
        /// found modules.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // PART_OverlayBox is looked up in the window's template; when present it is tinted
            // black at half opacity.
            if (GetTemplateChild("PART_OverlayBox") is Grid grid)
            {
                grid.SetValue(BackgroundProperty, new SolidColorBrush(Colors.Black));
                grid.SetValue(OpacityProperty, 0.5);
            }

            if (_vm == null)
            {
                _vm = DataContext as MainWindowViewModel;
            }

            // With no modules composed the window stays empty: no tab handler, no chat, club, race
            // or TV content.
            if (!LoadModules())
            {
                return;
            }

            LbNavigate.SelectionChanged += LbNavigateOnSelectionChanged;
            // Called once by hand so an item already selected at load is shown without waiting for
            // a selection change.
            LbNavigateOnSelectionChanged(LbNavigate, null);
            // The four loaders start worker tasks and return at once, so OnLoaded finishes before
            // any of them has built its view.
            InitImModule();
            LoadClubModule();
            LoadRaceModule();
            InitTvWindow();
        }

        /// <summary>
        /// Stops the taskbar flashing once the user brings the window forward.
        /// </summary>
        private void OnActivated(object sender, EventArgs eventArgs)
        {
            FlashWindowHepler.StopFlash(Application.Current.MainWindow);
        }

        /// <summary>
        /// A hidden window closes without asking; a visible one asks first and cancels the close
        /// when the answer is not Yes.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (Visibility == Visibility.Hidden)
            {
                Release();
                return;
            }
            
            if (MetroMessageBox.Show("提示", "你确定要退出吗？", MetroMessageBoxButton.NoYes) ==
                MetroMessageBoxResult.Yes)
            {
                Release();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Removes every messenger handler of this window and of its message center so no message
        /// reaches them after close.
        /// </summary>
        private void OnClosed(object sender, EventArgs eventArgs)
        {
            Messenger.Default.Unregister(this);
            Messenger.Default.Unregister(MsgCenter.DataContext);
        }

        /// <summary>
        /// Returns true only if at least one ISystem was composed. A composition exception is
        /// logged, not rethrown, and the result then comes only from what _modules holds.
        /// </summary>
        private bool LoadModules()
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;
            // DirectoryCatalog reads the *.dll files of this folder only, not of its subfolders.
            var catalog = new DirectoryCatalog(path);
            _container = new CompositionContainer(catalog);

            try
            {
                AttributedModelServices.ComposeParts(_container, this);
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client)Load System Modules Exception. {0}", ex.StackTrace);
            }

            return _modules != null && _modules.Any();
        }

        /// <summary>
        /// Reading mod.Value creates any system that was never shown, just so it can be
        /// unregistered. Disposing the container afterwards releases the parts it created, and
        /// clearing _elements drops every cached view.
        /// </summary>
        private void ReleaseModules()
        {
            if (_modules != null)
            {
                foreach (var mod in _modules)
                {
                    mod.Value.UnRegisteSysView();
                }
            }

            if (_imWindow != null)
            {
                _imWindow.Dispose();
                _imWindow = null;
            }

            if (_tvWindow != null)
            {
                _tvWindow.Dispose();
                _tvWindow = null;
            }

            if (_container != null)
            {
                _container.Dispose();
            }

            _elements.Clear();
        }

        /// <summary>
        /// Only OnClosing calls this; the IsDisposed check keeps the tray icon from being disposed
        /// twice.
        /// </summary>
        private void Release()
        {
            ReleaseModules();
            if (_vm != null)
            {
                _vm.Dispose();
            }

            if (!Tray.IsDisposed)
            {
                Tray.Dispose();
            }
        }

        /// <summary>
        /// Selects the navigation item whose NickName matches exactly, using ordinal and
        /// case-sensitive comparison, then shows it. The loop runs on a worker task over a copy of
        /// the items taken on the UI thread, and only the assignment is sent to the UI thread. After
        /// the await, execution is back on the UI thread
        /// and the handler is called by hand. Setting SelectedItem also raises SelectionChanged, so
        /// a match shows the module twice, and the second time it reuses the cached view. When
        /// nothing matches, the current item is reloaded.
        /// </summary>
        private async void NavigationTopTabAction(string nickName)
        {
            await Task.Run(() =>
            {
                foreach (var item in Dispatcher.Invoke(() => LbNavigate.Items.Cast<object>().ToList()))
                {
                    if (!(item is ItemModel tabItem) || !string.Equals(tabItem.NickName, nickName, StringComparison.Ordinal))
                    {
                        continue;
                    }
                    Dispatcher.Invoke(() =>
                    {
                        LbNavigate.SelectedItem = item;
                    });
                    break;
                }
            });

            LbNavigateOnSelectionChanged(LbNavigate, null);
        }

        /// <summary>
        /// The IM view goes into a window set to Hidden before Launch and hidden again right after,
        /// so the window has been launched but stays off screen until BtnShowIM_OnClick launches it
        /// again.
        /// </summary>
        private void InitImModule()
        {
            Task.Run(() =>
            {
                try
                {
                    // The Uid is matched against module metadata ignoring case; null means no
                    // composed system carries it.
                    var imEle = GetModuleFromUid("3558B3F0-3C00-4ad9-AF76-070999AC818A");
                    if (imEle == null)
                    {
                        Loger.Error("(Client)Load IM Module Failed.");
                        return;
                    }

                    Loger.Info("(Client)Load IM Module Successed.");
                    // BeginInvoke queues the window setup on the UI thread without blocking this
                    // worker.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _imWindow.Content = imEle;
                        _imWindow.Visibility = Visibility.Hidden;
                        _imWindow.Launch();
                        _imWindow.Hide();
                    }));
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(Client)Load IM Module Exception: {0}", ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Only puts the TV view into the hidden window; showing it is left to SetTvStatus and
        /// BtnTv_Click.
        /// </summary>
        private void InitTvWindow()
        {
            Task.Run(() =>
            {
                try
                {
                    var tvEle = GetModuleFromUid("744306F4-34F0-4150-803A-C4E9788DE736");
                    if (tvEle == null)
                    {
                        Loger.Error("(Client)Load TVStation Module Failed.");
                        return;
                    }

                    Loger.Info("(Client)Load TVStation Module Successed.");
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _tvWindow.Content = tvEle;
                        _tvWindow.Visibility = Visibility.Hidden;
                    }));
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(Client)Load TVStation Module Exception: {0}", ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Builds and caches the view in _elements without placing it anywhere, so a later lookup
        /// can reuse it.
        /// </summary>
        private void LoadClubModule()
        {
            Task.Run(() =>
            {
                try
                {
                    var clubEle = GetModuleFromUid("256D263A-A16C-43A8-8CF6-F2684783D09B");
                    if (clubEle == null)
                    {
                        Loger.Error("(Client)Load Club Module Failed.");
                        return;
                    }

                    Loger.Info("(Client)Load Club Module Successed.");
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(Client)Load Club Module Exception: {0}", ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Works like LoadClubModule, for another module Uid.
        /// </summary>
        private void LoadRaceModule()
        {
            Task.Run(() =>
            {
                try
                {
                    var raceEle = GetModuleFromUid("60246025-17F0-48AF-A1A5-82F2C15FBE6B");
                    if (raceEle == null)
                    {
                        Loger.Error("(Client)Load Race Module Failed.");
                        return;
                    }

                    Loger.Info("(Client)Load Race Module Successed.");
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(Client)Load Race Module Exception: {0}", ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// The whole body runs on the UI thread through Dispatcher.Invoke, which blocks the calling
        /// worker until it is done, because WPF elements must be created there and _elements is
        /// touched only there. The cache is checked first, then the composed modules, so a cache
        /// hit never calls RegisteSysView again. The new element's Uid is set to the requested
        /// string so the cache finds it next time. It returns null when neither has it.
        /// </summary>
        private UIElement GetModuleFromUid(string uid)
        {
            UIElement ele = null;
            Dispatcher.Invoke(new Action(delegate
            {
                ele = _elements.FirstOrDefault(o => o.Uid.Equals(uid, StringComparison.OrdinalIgnoreCase));
                if (ele != null)
                {
                    return;
                }

                // _modules is not null-checked here; the loaders are started only after
                // LoadModules has returned true.
                var module = _modules.FirstOrDefault(o => o.Metadata.Uid.Equals(uid, StringComparison.OrdinalIgnoreCase));
                if (module == null)
                {
                    return;
                }

                var sys = module.Value;
                ele = sys.RegisteSysView(_vm.Player);
                ele.Uid = uid;
                _elements.Add(ele);
            }));
            return ele;
        }

        /// <summary>
        /// Finds the system whose DisplayName matches the item's, ignoring case, and builds its
        /// view only if IsVerifyModule accepts that module's Uid. A match applies the module's
        /// background image and left-region setting before returning, even when the view comes from
        /// the cache. Unknown or rejected modules, and exceptions, give null, which
        /// LoadModuleFromItem turns into placeholder text.
        /// </summary>
        private UIElement GetModuleFromItem(ItemModel model)
        {
            try
            {
                if (_modules != null)
                {
                    var module = _modules.FirstOrDefault(o => o.Metadata.DisplayName.Equals(model.DisplayName, StringComparison.OrdinalIgnoreCase));
                    if (module == null)
                    {
                        Loger.ErrorFormat("(Client)Load {0} Module Failed.", model.NickName);
                    }
                    else if (_vm.IsVerifyModule(module.Metadata.Uid))
                    {
                        Loger.InfoFormat("(Client)Load {0} Module Successed.", module.Metadata.NickName);
                        SetWindowBackground(module.Metadata.BackgroundImage);
                        SetLeftRegionVisible(module.Metadata.IsLeftRegionVisible);
                        // This cache lookup compares culture-aware and case-sensitive, so a cached
                        // element is found only if its Uid has exactly the same letters and case.
                        var ele = _elements.FirstOrDefault(o => o.Uid.Equals(module.Metadata.Uid, StringComparison.CurrentCulture));
                        if (ele != null)
                        {
                            return ele;
                        }

                        var sys = module.Value;
                        ele = sys.RegisteSysView(_vm.Player);
                        ele.Uid = module.Metadata.Uid;
                        _elements.Add(ele);
                        return ele;
                    }
                }
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client)Load {0} Module Exception. {1}", model.NickName, ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// 选定菜单改变
        /// </summary>
        private void LbNavigateOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The event args are ignored, and the manual callers pass null; only the list's
                // current SelectedItem counts.
                var listBox = sender as ListBox;
                if (listBox == null)
                {
                    return;
                }

                var model = listBox.SelectedItem as ItemModel;
                if (model == null)
                {
                    return;
                }

                // The mall entry is never loaded as a module: the URL in the mallweb app setting
                // is handed to Process.Start, and the tab stays selected with the previous content
                // still shown.
                if (string.Equals(model.DisplayName, "商城"))
                {
                    Process.Start(ConfigurationManager.AppSettings["mallweb"]);
                    return;
                }

                LoadModuleFromItem(model);
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client)Change Tab Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Clearing the selection first leaves no tab selected while the profile is shown; the
        /// SelectionChanged this raises finds no ItemModel and returns.
        /// </summary>
        private void ShowPlayerProfileAction(ItemModel item)
        {
            LbNavigate.SelectedIndex = -1;
            LoadModuleFromItem(item);
        }

        /// <summary>
        /// ContentRegion always ends up with exactly one child: the module view or a centred
        /// placeholder naming the item. It is cleared first because a WPF element can have only one
        /// parent, and re-adding a cached view that is still a child would throw.
        /// </summary>
        private void LoadModuleFromItem(ItemModel item)
        {
            try
            {
                ContentRegion.Children.Clear();
                var obj = GetModuleFromItem(item);
                if (obj != null)
                {
                    ContentRegion.Children.Add(obj);
                }
                else
                {
                    ContentRegion.Children.Add(new TextBlock()
                    {
                        Text = $"“{item.DisplayName}”正在开发中...",
                        Foreground = new SolidColorBrush(Colors.CornflowerBlue),
                        HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                        FontSize = 15
                    });
                }
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client)Load Module From Item Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// 处理窗口拖拽
        /// </summary>
        private void GridHead_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            try
            {
                // DragMove throws when the left button is not down; the empty catch ignores that
                // and any other failure.
                DragMove();
            }
            catch (Exception)
            {
            }

            // On a double click the press still reaches DragMove first, and then the state toggles
            // between Maximized and Normal.
            if (e.ClickCount == 2)
            {
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }
            }
        }

        //重置背景图
        private void SetWindowBackground(string imagePath)
        {
            // A null or empty path keeps the current background.
            if (string.IsNullOrEmpty(imagePath))
            {
                return;
            }

            var p = new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute))
            };

            Background = p;
        }

        //是否显示左侧区域
        private void SetLeftRegionVisible(bool isVisible)
        {
            // Collapsed, not Hidden, so the Auto-width left column shrinks to zero and the content
            // region takes its space.
            if (isVisible)
            {
                LeftRegion.Visibility = Visibility.Visible;
            }
            else
            {
                LeftRegion.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// ContentRendered is raised after the window first renders, so the modal advert appears
        /// over a drawn window; ShowDialog blocks this handler until the advert closes.
        /// </summary>
        private void OnContentRendered(object sender, EventArgs e)
        {
            var view = new AdvertisementView { Owner = Application.Current.MainWindow };
            view.Closed += ViewOnClosed;

            view.ShowDialog();
        }

        private void ViewOnClosed(object sender, EventArgs e)
        {
            // The greeting dialog is shown only when the player's ReceptionStatus is exactly 1; 0
            // or any other value returns without it.
            if (_vm == null || _vm.Player.ReceptionStatus == 0)
            {
                return;
            }

            if (_vm.Player == null || _vm.Player.ReceptionStatus != 1)
            {
                return;
            }

            // Kept in the field so OrderManageAction can close this modal dialog from a message.
            _tvGreetingsView = new TvGreetingsView(_vm.Player) { Owner = this };
            _tvGreetingsView.ShowDialog();
        }

        /// <summary>
        /// 接收订单标识状态变更处理
        /// </summary>
        private void OrderManageAction(bool obj)
        {
            // Closes the greeting dialog only when the message carries true; Dispatcher.Invoke
            // runs the close on the UI thread, whichever thread raised the message.
            if (_tvGreetingsView == null)
            {
                return;
            }

            if (obj)
            {
                Application.Current.Dispatcher.Invoke(() => { _tvGreetingsView.Close(); });
            }
        }

        private void BtnShowIM_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Closed handler nulls the field, so a closed IM window is rebuilt here with
                // the same null-on-close handler.
                if (_imWindow == null)
                {
                    _imWindow = new IMWindow();
                    _imWindow.ApplyTemplate();
                    _imWindow.Closed += (o, args) => { _imWindow = null; };
                }

                // Example: a Width of 200 sets Height to 625 and MinWidth to 300, so the window is
                // drawn at least 300 wide.
                if (_imWindow.Width < 300)
                {
                    _imWindow.Height = 625;
                    _imWindow.MinWidth = 300.0;
                }

                _imWindow.Launch();
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client)Show IM Exception. {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Brings the window forward and restores it if minimised; a maximised window stays
        /// maximised.
        /// </summary>
        private void Tray_OnTrayLeftMouseDown(object sender, RoutedEventArgs e)
        {
            Activate();
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
        }

        private void BtnTv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A visible TV window is only placed and shown again. A hidden one is handed to
                // ChangeTvAddressCmd with a forced-open, button-click message.
                if (!_tvWindow.IsHidden)
                {
                    _tvWindow.SetPosition(false);
                    _tvWindow.ShowWindow();
                    return;
                }

                var msg = new SetTvStationMsg
                {
                    TvOpenType = EnumTvOpenType.BtnClickOpen,
                    IsStartFighting = false,
                    IsForceOpen = true,
                    IsRefreshUrl = false,
                };
                _vm.ChangeTvAddressCmd.Execute(msg);
            }
            catch (Exception ex)
            {
                Loger.ErrorFormat("(Client)Show TVStationWindow Exception. {0}", ex.StackTrace);
            }
        }

        private void SetTvStatus(SetTvStationMsg tvMsg)
        {
            // Runs on the UI thread and picks one path from the message flags and the window
            // state.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // The window is closed only on a close request when it was opened by the
                    // auto-assign guide type.
                    if(tvMsg.IsNeedCloseTvWindow && _tvWindow.OpenWindowType == EnumTvOpenType.AutoAssignGuideOpen){
                        var closedTvWindow = _tvWindow;
                        closedTvWindow.Close();
                        if (_tvWindow == null)
                        {
                            var tvEle = closedTvWindow.Content;
                            closedTvWindow.Content = null;
                            _tvWindow = new TvStationWindow();
                            _tvWindow.ApplyTemplate();
                            _tvWindow.Closed += (o, args) => { _tvWindow = null; };
                            _tvWindow.Content = tvEle;
                            _tvWindow.Visibility = Visibility.Hidden;
                        }
                    }
                    // A width under 300 is reset to a size of 1200 by 634.
                    if (_tvWindow.Width < 300)
                    {
                        _tvWindow.Height = 634;
                        _tvWindow.Width = 1200;
                    }

                    // Because && binds tighter than ||, the address is reloaded, after leaving any
                    // channel with a positive id, in two cases. The first is when the player has
                    // no common TV URL and the message forces open without a URL change. The
                    // second is when it asks for a refresh and the window is visible or forced
                    // open. Example: an empty URL with IsChangeTvUrl false and IsForceOpen true
                    // reloads; with a URL set and IsRefreshUrl false, the same message falls to
                    // the IsForceOpen branch.
                    if (string.IsNullOrEmpty(_vm.Player.TvInfo.CommonTvUrl) && !tvMsg.IsChangeTvUrl && tvMsg.IsForceOpen
                        || tvMsg.IsRefreshUrl && (!_tvWindow.IsHidden || tvMsg.IsForceOpen)) //启动时不直 接加载
                    {
                        if (_vm.Player.TvInfo.ChannelId > 0)
                        {
                            _tvWindow.QuitChannle();
                        }
                        _vm.ChangeTvAddressCmd.Execute(tvMsg);
                    }
                    else if (tvMsg.IsChangeTvUrl)
                    {
                        _tvWindow.ActivityView(tvMsg);
                    }
                    else if (tvMsg.IsForceOpen)
                    {
                        if (_tvWindow.IsHidden)
                        {
                            _tvWindow.ActivityView(tvMsg);
                        }
                        else
                        {
                            _tvWindow.SetPosition(tvMsg.IsStartFighting);
                            _tvWindow.ShowWindow();
                        }
                    }
                    else if (!_tvWindow.IsHidden)
                    {
                        _tvWindow.SetPosition(tvMsg.IsStartFighting);
                        _tvWindow.ShowWindow();
                    }
                }
                catch (Exception ex)
                {
                    Loger.ErrorFormat("(Client)Show TVStationWindow Exception. {0}", ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Opens the sign view as a modal dialog centred on the main window; the handler waits
        /// until it closes.
        /// </summary>
        private void SignBtnTv_Click(object sender, RoutedEventArgs e)
        {
            var statsView = new SignView
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            statsView.ShowDialog();
        }
    }
}
