/*
 * Exports the race module to the host through MEF and builds its main view on request, storing the
 * player in RaceData first.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenneNia.ModuleCore;
using FenneNia.Race.Common;
using FenneNia.Race.Views;
using FenneNia.Race.ViewModels;
using FenneNia.Domain.Models;

namespace FenneNia.Race
{
    [Export(typeof(ModuleCore.ISystem))]
    [Custom(1, 0, "60246025-17F0-48AF-A1A5-82F2C15FBE6B", "赛事", "Race", "", "pack://application:,,,/FenneNia.Race;Component/Resources/Images/race_bg.png", true)]
    class Module :ModuleCore.ISystem,IModule
    {
        private RaceView _view;
        public UIElement RegisteSysView(object obj)
        {
            // Without a player object, no view is built.
            if (obj == null)
            {
                return null;
            }

            // Any argument that is not a PlayerModel throws InvalidCastException. The player is
            // stored before MainViewModel is constructed, so it is already set during that
            // construction.
            RaceData.Player = (PlayerModel)obj;

            _view = new RaceView {DataContext = new MainViewModel()};
            return _view;
        }

        public void UnRegisteSysView()
        {
            if (_view != null)
            {
                // Clears the data context and drops the view, while RaceData.Player keeps its last
                // value.
                _view.DataContext = null;
                _view = null;
            }
        }
    }
}
