/*
 * Exported through MEF as ISystem to supply the friends-list panel. RegisteSysView builds a
 * MainViewModel for the given player and returns a MainView bound to it. UnRegisteSysView tears
 * both down.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Domain.Models;
using FenneNia.IM.ViewModels;
using FenneNia.IM.Views;
using FenneNia.ModuleCore;

namespace FenneNia.IM
{
    [Export(typeof(ISystem))]
    [CustomAttribute(0, 0, "3558B3F0-3C00-4ad9-AF76-070999AC818A", "好友列表", "IM", "", "", true)]
    class Module:ISystem, IModule
    {
        #region Private Fields
        private MainView _view;
        private MainViewModel _mainViewModel;
        #endregion

        #region Public Methods
        public UIElement RegisteSysView(object obj)
        {
            if (obj == null)
                return null;
            // A null obj has already returned null. Any other non-PlayerModel object throws here.
            var p = (PlayerModel)obj;
            _mainViewModel = new MainViewModel(p);
            _view = new MainView { DataContext = _mainViewModel };
            return _view;
        }

        public void UnRegisteSysView()
        {
            // Before any registration there is nothing to tear down.
            if (_view == null)
                return;
            // Teardown order: the view's messages are unregistered, then the view model is
            // released, then the view is disposed.
            _view.UnregisterMessage();
            _mainViewModel.Release();
            _view.Dispose();
        }
        #endregion
    }
}
