/*
 * Shows each game module as a tab. The modules are found through MEF in the application directory.
 * On the first Loaded event the view takes MainViewModel from its DataContext and composes every
 * IGames export into _modules. If any exist, it adds one ItemModel per module to the view model's
 * GamesList; later Loaded events only refresh the selected tab. Selecting a tab finds the module
 * by display name and has the view model verify it. The module's view is created once and cached
 * in _elements by Uid, and the main window background is set. A module that can't be shown gets
 * placeholder text. A messenger message carrying a nick name selects the matching tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FenneNia.Domain.Models;
using FenneNia.Games.Models;
using FenneNia.Games.ViewModels;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.LogerHepler;
using FenneNia.Infrastructure.Messaging;
using FenneNia.ModuleCore;

namespace FenneNia.Games
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl, IDisposable
    {
        /// <summary>
        /// Also serves as the first-load flag: it stays null until the first Loaded event assigns
        /// it.
        /// </summary>
        private MainViewModel _vm;
        /// <summary>
        /// Module views created so far. Each one's UIElement.Uid is stamped with its module's
        /// metadata Uid, which is how a later selection finds it and avoids building the view
        /// again.
        /// </summary>
        private readonly List<UIElement> _elements = new List<UIElement>(); 
        private CompositionContainer _container;

        /// <summary>
        /// Filled by ComposeParts in LoadModules and null until then. Lazy delays creating a module
        /// until its Value is read.
        /// </summary>
        [ImportMany]
        private IEnumerable<Lazy<IGames, IMetadata>> _modules;


        /// <summary>
        /// Initializes a new instance of the <see cref="MainView"/> class.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            GamesTabCtrl.SelectionChanged += GamesTabCtrlOnSelectionChanged;
            // Registered with this control as recipient; Dispose removes every registration of
            // this recipient.
            Messenger.Default.Register<string>(this, "NavigationLeftMsg", NavigationLeftTabAction );
        }

        public void Dispose()
        {
            
            ReleaseModules();
            Messenger.Default.Unregister(this);
        }

        #region 事件

        /// <summary>
        /// Loaded fires again whenever the control re-enters the visual tree. So only the first
        /// pass composes and lists modules, and later passes re-run the selection handler to
        /// restore the current tab's content.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_vm == null)
            {
                _vm = DataContext as MainViewModel;
                if (LoadModules())
                {
                    InitGameList();
                }
            }
            else
            {
                GamesTabCtrlOnSelectionChanged(GamesTabCtrl,null);
            }
        }


        #endregion

        #region 私有方法

        /// <summary>
        /// 加载游戏模块
        /// </summary>
        /// <returns></returns>
        private bool LoadModules()
        {
            // Once composed, later calls return true without composing again, whether or not any
            // module was found.
            if (_modules != null)
            {
                return true;
            }

            // The catalog scans the application's base directory. DirectoryCatalog built from a
            // path alone reads the *.dll files there.
            string pluginPath = AppDomain.CurrentDomain.BaseDirectory;
            DirectoryCatalog directoryCatalog = new DirectoryCatalog(pluginPath);
            _container = new CompositionContainer(directoryCatalog);

            try
            {
                // A composition error is only logged. The return value below then tells the caller
                // whether any module came through.
                _container.ComposeParts(this);
            }
            catch (System.Exception ex)
            {
                Loger.ErrorFormat("(Games)Load Games Modules Exception. {0}", ex.StackTrace);
            }

            // True only when at least one IGames export was composed; otherwise InitGameList is
            // skipped.
            return  _modules != null && _modules.Any();
        }

        private void ReleaseModules()
        {
            if ( _modules != null )
            {
                foreach (var module in _modules)
                {
                    // Reading Value creates any module that was never shown, so Dispose
                    // instantiates every module before unregistering it.
                    module.Value.UnRegisteGameView();
                }
            }
            if (_container != null)
            {
                // Disposing the container also disposes the disposable parts it created.
                _container.Dispose();
            }
            // Clearing the cache means any later load builds fresh views.
            _elements.Clear();
        }

        /// <summary>
        /// 初始化游戏列表数据
        /// </summary>
        private void InitGameList()
        {
            if ( _modules != null )
            {
                foreach (var module in _modules)
                {
                    // Each tab item copies the module's metadata, so the list can be shown before
                    // any module instance exists.
                    ItemModel item = new ItemModel
                    {
                        Uid = module.Metadata.Uid,
                        Type = module.Metadata.Type,
                        Index = module.Metadata.Index,
                        DisplayName = module.Metadata.DisplayName,
                        NickName = module.Metadata.NickName,
                        IconPath = module.Metadata.IconPath
                    };
                    _vm.GamesList.Add(item);
                }
                _vm.GamesList.Sort();
            }
        }

        /// <summary>
        /// 从游戏项获取并显示游戏模块
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        private UIElement GetModuleFromItem(ItemModel model)
        {
            try
            {
                if (_modules != null)
                {
                    // Matched by DisplayName ignoring case. If two modules differ only in case,
                    // the first one wins.
                    var module =_modules.FirstOrDefault(o => o.Metadata.DisplayName.Equals(model.DisplayName, StringComparison.OrdinalIgnoreCase));
                    if (module == null)
                    {
                        Loger.ErrorFormat("(Games)Load {0} Module Failed.", model.NickName);
                        return null;
                    }
                    // An unverified module falls through to return null without a log line, and
                    // the tab then shows the placeholder.
                    if (_vm.IsVerifyModule(module.Metadata.Uid))
                    {
                        Loger.InfoFormat("(Games)Load {0} Module Successed.", module.Metadata.NickName );

                        // Runs on every selection of a verified module, cached or not. A module
                        // without an image leaves the previous background in place.
                        SetWindowBackground(module.Metadata.BackgroundImage);
                        var exist = _elements.FirstOrDefault(o => o.Uid.Equals(module.Metadata.Uid, StringComparison.CurrentCulture));
                        if (exist != null)
                        {
                            return exist;
                        }
                        var moduleValue = module.Value;
                        // The only place a module view is built, using the view model's player.
                        // The Uid stamp makes later selections return this same element.
                        UIElement element = moduleValue.RegisteGameView(_vm.Player);
                        element.Uid = module.Metadata.Uid;
                        _elements.Add(element);
                        return element;
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                // After the exception is logged, the null return below gives the tab the
                // placeholder text.
                Loger.ErrorFormat("(Games)Load {0} Module Exception. {1}", model.NickName, ex.StackTrace);
            }
            return null;
        }

        private void GamesTabCtrlOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors nested inside a tab's content, so only
            // events raised by the TabControl itself pass. A null e comes from the direct calls in
            // OnLoaded and NavigationLeftTabAction.
            if ( e != null && e.OriginalSource != sender)
            {
                return;
            }
            var tabCtrl = sender as TabControl;
            if (tabCtrl == null)
            {
                return;
            }
            var item = tabCtrl.SelectedItem as ItemModel;
            if (item == null)
            {
                return;
            }

            var element = GetModuleFromItem(item);
            if (element != null)
            {
                // Content still in the visual tree is left as it is. It is reassigned only when it
                // is not loaded.
                if (item.Content.IsLoaded)
                {
                    return;
                }
                // The as cast yields null for a module view that is a UIElement but not a
                // FrameworkElement.
                item.Content = element as FrameworkElement;
            }
            else
            {
                item.Content = new TextBlock
                {
                    Text = "“" + item.DisplayName + "”" + "正在开发中...",
                    Foreground = new SolidColorBrush(Colors.CornflowerBlue),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 15,
                };
            }
        }

        /// <summary>
        /// Selects the first tab whose NickName equals the message text by ordinal, case-sensitive
        /// comparison. If nothing matches, the selection stays unchanged.
        /// </summary>
        private async void NavigationLeftTabAction( string nickName )
        {
            await Dispatcher.InvokeAsync(() =>
            {
                foreach (ItemModel target in GamesTabCtrl.Items)
                {
                    if (target != null && string.Equals(target.NickName, nickName))
                    {
                        // This already runs on the UI thread, so Invoke performs the assignment
                        // immediately.
                        Dispatcher.Invoke(() =>
                        {
                            GamesTabCtrl.SelectedItem = target;
                        });
                        break;
                    }
                }
            });
            
            // Called directly with null so the content is refreshed even when the tab was already
            // selected and no SelectionChanged event fired.
            GamesTabCtrlOnSelectionChanged(GamesTabCtrl,null);
        }

        private void SetWindowBackground(string imagePath)
        {
            // An empty or null path keeps the current background.
            if ( string.IsNullOrEmpty(imagePath) )
            {
                return;
            }
            var brush = new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute))
            };
            // Sets the background of the application's main window, not of this control.
            Application.Current.MainWindow.Background = brush;
        }

        #endregion

    }
}
