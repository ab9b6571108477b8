/*
 * Exports the club module to the host through MEF. The host preloads it at login by its Uid, so
 * the view model is built then and registers the club pushes before the tab is first opened.
 * RegisteSysView builds the root ControlContentViewModel for the player and the main view that
 * shows its ContentView; UnRegisteSysView releases both.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.Club.ViewModels;
using FenneNia.Club.Views;
using FenneNia.Domain.Models;
using FenneNia.ModuleCore;

namespace FenneNia.Club
{
    [Export(typeof(ISystem))]
    [Custom(0, 0, "256D263A-A16C-43A8-8CF6-F2684783D09B", "俱乐部", "Club", "", "pack://application:,,,/FenneNia.Club;Component/Images/club_bg.png", true)]
    class Module : ISystem
    {
        private ControlContentViewModel _controlContentViewModel;
        private ClubMainView _view;

        public UIElement RegisteSysView(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            var player = (PlayerModel)obj;
            // 构造时获取俱乐部信息并注册推送消息
            _controlContentViewModel = new ControlContentViewModel(player);
            _view = new ClubMainView { DataContext = _controlContentViewModel };
            return _view;
        }

        public void UnRegisteSysView()
        {
            if (_controlContentViewModel != null)
            {
                _controlContentViewModel.UnregisterMessage();
                _controlContentViewModel = null;
            }
            if (_view != null)
            {
                _view.DataContext = null;
                _view = null;
            }
        }
    }
}
