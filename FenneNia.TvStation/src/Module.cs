/*
 * Connects the broadcast area to the host through an MEF ISystem export: registering builds a view
 * model and a view for the passed player, and unregistering tears that pair down.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.ModuleCore;

namespace FenneNia.TvStation
{
    using Domain.Models;

    using TvStation.View;
    using TvStation.ViewModel;

    /// <summary>
    /// 依赖注入 继承与ISystem
    /// </summary>
    [Export(typeof(ISystem))]
    [CustomAttribute(0, 0, "744306F4-34F0-4150-803A-C4E9788DE736", "电台直播", "TvStation", "pack://application:,,,/FenneNia.Resources;Component/Images/logo.ico", "pack://application:,,,/FenneNia.TvStation;Component/Images/TV-bg.png", true)]
    internal class Module : ISystem
    {

        TvBrowserView _view;
        TvStationViewModel _tvContentViewModel;

        #region ISytem 成员

        public UIElement RegisteSysView(object obj)
        {
            if (obj != null)
            {
                // A non-null argument that is not a PlayerModel throws here, while null skips
                // creation and returns no view.
                var player = (PlayerModel)obj;
                _tvContentViewModel = new TvStationViewModel(player);
                _view = new TvBrowserView(player) { DataContext = _tvContentViewModel };
                return _view;
            }
            return null;
        }

        public void UnRegisteSysView()
        {
            if (_view != null)
            {
                // The view model's message hookup is released before the view is disposed.
                _tvContentViewModel.UnregisterMessage();
                _view.Dispose();
            }
        }

        #endregion
    }
}
